using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace DORVODOR.NetExceptions
{
    /// <summary>
    /// This error message is intended for results reading (RecoveryFileReader) exceptions
    /// </summary>
    [Serializable]
    public class DORVODORResultsRecoveryFileReadException : DORVODORResultsRecoveryException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsRecoveryFileReadException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsRecoveryFileReadException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsRecoveryFileReadException", ExMessage), "DORVODORResultsRecoveryFileReadException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsRecoveryFileReadException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throwing the instance itself means a caller can build the exception, pass it along
            // as its base type, and still raise it as this class through the virtual call.
            // Handlers for DORVODORResultsRecoveryException or any of its bases catch it. The
            // stack trace is taken from this throw, not from where the object was built.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for results configuration exceptions
    /// </summary>
    [Serializable]
    public class DORVODORResultsConfigurationException : DORVODORResultsException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsConfigurationException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsConfigurationException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsConfigurationException", ExMessage), "DORVODORResultsConfigurationException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsConfigurationException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This override raises the object with its own runtime type, so handlers written for
            // DORVODORResultsConfigurationException or for DORVODORResultsException both match.
            // The error code already set in the constructor stays with the object. The string-only
            // constructor gets that code by registering the literal class name, so that literal
            // has to be changed along with any rename.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for separated value lines that have a bad format
    /// </summary>
    [Serializable]
    public class DORVODORSeparatedValueLineDecoderBadFormat : DORVODORResultsException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORSeparatedValueLineDecoderBadFormat(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORSeparatedValueLineDecoderBadFormat(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORSeparatedValueLineDecoderBadFormat", ExMessage), "DORVODORSeparatedValueLineDecoderBadFormat", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORSeparatedValueLineDecoderBadFormat(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // The string-only constructor registers under the name
            // "DORVODORSeparatedValueLineDecoderBadFormat" before the base constructor runs, so
            // the code passed to the base is known before this line can ever be reached. Throwing
            // here keeps that code and the exact type, and a handler for DORVODORResultsException
            // also catches it.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for format errors while decoding separated value lines
    /// </summary>
    [Serializable]
    public class DORVODORSeparatedValueLineDecoderFormatError : DORVODORResultsException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORSeparatedValueLineDecoderFormatError(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORSeparatedValueLineDecoderFormatError(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORSeparatedValueLineDecoderFormatError", ExMessage), "DORVODORSeparatedValueLineDecoderFormatError", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORSeparatedValueLineDecoderFormatError(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is a sibling of the bad-format type, not a subclass of it. A handler for one of
            // the two decoder errors does not catch the other. Only a handler for
            // DORVODORResultsException or one of its bases sees both. Throwing the instance here
            // keeps that split intact.
            throw (this);
        }
    }
    /// <summary>
    /// This error message is intended for results summarizer exceptions
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerException : DORVODORResultsException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerException", ExMessage), "DORVODORResultsSummarizerException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the common base for every summarizer error shown here: not found, config
            // error, invalid template, missing required columns, missing margin columns, and input
            // with no rows. A handler for this type therefore catches all of them when they are
            // raised through their own ThrowMe overrides.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORResultsSummarizerNotFound is raised when a summarizer cannot be found
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerNotFound : DORVODORResultsSummarizerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerNotFound(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerNotFound(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerNotFound", ExMessage), "DORVODORResultsSummarizerNotFound", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerNotFound(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Raised with its own runtime type, so a handler can tell a missing summarizer apart
            // from other summarizer failures. A handler for DORVODORResultsSummarizerException
            // still catches it. The error code comes either from the caller or from registering
            // the literal "DORVODORResultsSummarizerNotFound".
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORResultsSummarizerConfigError is raised when the summarizer configuration is in error
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerConfigError : DORVODORResultsSummarizerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerConfigError(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerConfigError(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerConfigError", ExMessage), "DORVODORResultsSummarizerConfigError", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerConfigError(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws this summarizer configuration error as itself. It derives from
            // DORVODORResultsSummarizerException, not from DORVODORResultsConfigurationException,
            // so a handler for the results configuration error does not catch it.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORResultsSummarizerInvalidTemplate is raised when the summarizer receives an invalid template
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerInvalidTemplate : DORVODORResultsSummarizerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerInvalidTemplate(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerInvalidTemplate(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerInvalidTemplate", ExMessage), "DORVODORResultsSummarizerInvalidTemplate", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerInvalidTemplate(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the invalid-template error with its exact type, so handlers for the
            // summarizer base or the results base also match it. The string-only constructor
            // registers the literal type name together with the message, so the error service
            // receives both at construction time, even if the object is never thrown.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORResultsSummarizerDataMissingRequiredColumns is raised when the summarizer does not find the required columns
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerDataMissingRequiredColumns : DORVODORResultsSummarizerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerDataMissingRequiredColumns(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerDataMissingRequiredColumns(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerDataMissingRequiredColumns", ExMessage), "DORVODORResultsSummarizerDataMissingRequiredColumns", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerDataMissingRequiredColumns(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is a sibling of the missing-margin-columns error, not a parent of it. A handler
            // for missing required columns does not catch a missing-margin-columns error. A
            // handler for the summarizer base catches both.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for results summarizer (DORVODORResultsSummaryWriter) exceptions
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerMissingMarginColumns : DORVODORResultsSummarizerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerMissingMarginColumns(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerMissingMarginColumns(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerMissingMarginColumns", ExMessage), "DORVODORResultsSummarizerMissingMarginColumns", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerMissingMarginColumns(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Raised as DORVODORResultsSummarizerMissingMarginColumns, so only handlers for this
            // type or for its summarizer, results and DORVODOR bases match it. Registration
            // happens only in the string-only constructor. The three-argument constructor takes
            // whatever code the caller supplies and does not contact the error service.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORResultsSummarizerInputHasNoRows is raised when the input to a summarizer does not have any rows
    /// </summary>
    [Serializable]
    public class DORVODORResultsSummarizerInputHasNoRows : DORVODORResultsSummarizerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerInputHasNoRows(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORResultsSummarizerInputHasNoRows(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORResultsSummarizerInputHasNoRows", ExMessage), "DORVODORResultsSummarizerInputHasNoRows", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORResultsSummarizerInputHasNoRows(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the empty-input error with its own type, so callers can handle empty input on
            // its own while the summarizer base still catches it. Nothing here checks the row
            // count; that decision belongs to whoever builds and raises this object.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for result query service. It catches exceptions in the domain of querying, creating and
    /// using Linq To XML queries to read and manipulate session properties.
    /// </summary>
    [Serializable]
    public class DORVODORQueryException : DORVODORException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryException", ExMessage), "DORVODORQueryException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This type derives straight from DORVODORException, not from any results type. A
            // handler for DORVODORResultsException does not catch it or any query, inventory link
            // or query service error below it. Throwing the instance keeps that separation.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for errors in the inventory link.
    /// </summary>
    [Serializable]
    public class DORVODORInventoryLinkError : DORVODORQueryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORInventoryLinkError(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORInventoryLinkError(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORInventoryLinkError", ExMessage), "DORVODORInventoryLinkError", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORInventoryLinkError(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Inventory link errors sit under DORVODORQueryException, so a handler for the query
            // base catches this one. A handler for DORVODORQueryServiceException does not, because
            // the two are siblings. Throwing the object itself keeps its runtime type for those
            // checks.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is for database connection errors in the inventory link
    /// </summary>
    [Serializable]
    public class DORVODORInventoryLinkDatabaseConnectionError : DORVODORInventoryLinkError
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORInventoryLinkDatabaseConnectionError(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORInventoryLinkDatabaseConnectionError(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORInventoryLinkDatabaseConnectionError", ExMessage), "DORVODORInventoryLinkDatabaseConnectionError", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORInventoryLinkDatabaseConnectionError(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the database connection error as itself. A handler for
            // DORVODORInventoryLinkError or for DORVODORQueryException also catches it. The error
            // code was fixed at construction, either passed in or obtained by registering the
            // literal "DORVODORInventoryLinkDatabaseConnectionError".
            throw (this);
        }
    }

    /// <summary>
    /// This error message is for sensor metadata persister not found
    /// </summary>
    [Serializable]
    public class DORVODORInventoryLinkMetadataPersisterNotFoundError : DORVODORInventoryLinkError
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORInventoryLinkMetadataPersisterNotFoundError(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORInventoryLinkMetadataPersisterNotFoundError(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORInventoryLinkMetadataPersisterNotFoundError", ExMessage), "DORVODORInventoryLinkMetadataPersisterNotFoundError", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORInventoryLinkMetadataPersisterNotFoundError(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is a sibling of the database connection error under DORVODORInventoryLinkError,
            // so neither one catches the other. Raising the instance keeps the exact type, so
            // callers can tell a missing persister apart from a connection failure.
            throw (this);
        }
    }


    /// <summary>
    /// This error message is intended for result query service. It catches exceptions in the domain of querying, creating and
    /// using Linq To XML queries to read and manipulate session properties.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceException : DORVODORQueryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceException", ExMessage), "DORVODORQueryServiceException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the base for all query service errors: key not found, invalid comparison,
            // repository, attachment, query formation and configuration errors. A handler for this
            // type catches every one of them, but not the inventory link errors, which derive from
            // DORVODORQueryException directly.
            throw (this);
        }
    }

    /// <summary>
    /// This exception is used to specify a key that was not found by the query service.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceKeyNotFoundException : DORVODORQueryServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceKeyNotFoundException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceKeyNotFoundException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceKeyNotFoundException", ExMessage), "DORVODORQueryServiceKeyNotFoundException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceKeyNotFoundException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the key-not-found error as itself. The serialization constructor only
            // forwards to the base and adds no fields, so after deserialization the object carries
            // only what the base type stores.
            throw (this);
        }
    }


    /// <summary>
    /// This exception is used to specify an invalid comparison between query params. For example, running
    /// i.e. GHz statements vs Auto Renewable Session.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceInvalidComparisionException : DORVODORQueryServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceInvalidComparisionException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceInvalidComparisionException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceInvalidComparisionException", ExMessage), "DORVODORQueryServiceInvalidComparisionException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceInvalidComparisionException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // The class name keeps its spelling "Comparision", and the same spelling is in the
            // literal registered with the error service. If the class is renamed, both must change
            // together, or the string-only constructor will register under the old name.
            throw (this);
        }
    }

    /// <summary>
    /// This error message describes issues which result as a combination of XmlBuilder/XmlRepository issues.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceRepositoryException : DORVODORQueryServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceRepositoryException", ExMessage), "DORVODORQueryServiceRepositoryException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceRepositoryException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the base for the repository tag and guid errors below: tag not found, guid
            // not found, cannot create tag, result lacks tag, and tag not editable. A handler for
            // this type catches all of them. Each one is still raised with its own type through
            // its own override.
            throw (this);
        }
    }

    /// <summary>
    /// This error message describes an invalid tag which result as a combination of XmlBuilder/XmlRepository issues.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceRepositoryTagNotFoundException : DORVODORQueryServiceRepositoryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryTagNotFoundException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryTagNotFoundException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceRepositoryTagNotFoundException", ExMessage), "DORVODORQueryServiceRepositoryTagNotFoundException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceRepositoryTagNotFoundException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the tag-not-found error with its exact type. A handler for
            // DORVODORQueryServiceRepositoryException, DORVODORQueryServiceException or
            // DORVODORQueryException also catches it.
            throw (this);
        }
    }


    /// <summary>
    /// This exception is raised when trying to read/save a property by guid that does not exist. 
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceRepositoryGuidNotFoundException : DORVODORQueryServiceRepositoryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryGuidNotFoundException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryGuidNotFoundException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceRepositoryGuidNotFoundException", ExMessage), "DORVODORQueryServiceRepositoryGuidNotFoundException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceRepositoryGuidNotFoundException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Raised when a property is addressed by a guid that the repository does not hold.
            // Throwing the instance keeps this type apart from the tag errors next to it, while
            // the repository base handler catches all of them.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORQueryServiceRepositoryCannotCreateTagException is raised by query service when it is given a statement with
    /// a tag that does not exist, and it is not able to create that tag.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceRepositoryCannotCreateTagException : DORVODORQueryServiceRepositoryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryCannotCreateTagException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryCannotCreateTagException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceRepositoryCannotCreateTagException", ExMessage), "DORVODORQueryServiceRepositoryCannotCreateTagException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceRepositoryCannotCreateTagException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the cannot-create-tag error as itself. It is a sibling of the tag-not-found
            // error, so a handler for tag-not-found does not catch it. Only the repository base
            // and the types above it match both.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORQueryServiceRepositoryResultDoesNotHaveTagException is used when result service is asked to save a object
    /// with an invalid tag.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceRepositoryResultDoesNotHaveTagException : DORVODORQueryServiceRepositoryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryResultDoesNotHaveTagException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryResultDoesNotHaveTagException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceRepositoryResultDoesNotHaveTagException", ExMessage), "DORVODORQueryServiceRepositoryResultDoesNotHaveTagException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceRepositoryResultDoesNotHaveTagException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the result-lacks-tag error with its own type. Its code was set before the
            // base constructor finished: either passed by the caller or returned by registering
            // the literal class name with the message.
            throw (this);
        }
    }

    /// <summary>
    /// This error message describes a tag which is not editable. For example, Guid, UUID are not editable tags.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceRepositoryTagIsNotEditableException : DORVODORQueryServiceRepositoryException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryTagIsNotEditableException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceRepositoryTagIsNotEditableException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceRepositoryTagIsNotEditableException", ExMessage), "DORVODORQueryServiceRepositoryTagIsNotEditableException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceRepositoryTagIsNotEditableException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the not-editable tag error as itself. Nothing here decides which tags are
            // editable; the caller makes that decision before building and raising this object.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for result query service. It catches exceptions in the domain of
    /// result attachments.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceAttachmentException : DORVODORQueryServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceAttachmentException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceAttachmentException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceAttachmentException", ExMessage), "DORVODORQueryServiceAttachmentException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceAttachmentException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the base for attachment errors under the query service. A handler for it
            // catches the attachment-not-found error but none of the repository or query formation
            // errors, which are siblings of this type.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for result query service. It indicates that an attachment was not found.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceAttachmentNotFoundException : DORVODORQueryServiceAttachmentException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceAttachmentNotFoundException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceAttachmentNotFoundException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceAttachmentNotFoundException", ExMessage), "DORVODORQueryServiceAttachmentNotFoundException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceAttachmentNotFoundException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the attachment-not-found error with its exact type. Handlers for the
            // attachment, query service and query bases also match it.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for result query service. It catches exceptions in the domain of
    /// forming query statements.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceQueryFormationException : DORVODORQueryServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceQueryFormationException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceQueryFormationException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceQueryFormationException", ExMessage), "DORVODORQueryServiceQueryFormationException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceQueryFormationException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the base for the syntax and query logic errors. A handler for this type
            // catches both, and a handler for DORVODORQueryServiceException catches all three.
            throw (this);
        }
    }


    /// <summary>
    /// This exception is used to specify a malformed query statement.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceSyntaxException : DORVODORQueryServiceQueryFormationException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceSyntaxException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceSyntaxException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceSyntaxException", ExMessage), "DORVODORQueryServiceSyntaxException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceSyntaxException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the malformed-statement error as itself. It is a sibling of the query logic
            // error, so a handler for syntax errors does not catch logic errors in query
            // formation.
            throw (this);
        }
    }


    /// <summary>
    /// This exception is used for specifying a logic error in query formation. 
    /// e.g. when union can only be used with the same select clause.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceQueryLogicException : DORVODORQueryServiceQueryFormationException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceQueryLogicException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceQueryLogicException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceQueryLogicException", ExMessage), "DORVODORQueryServiceQueryLogicException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceQueryLogicException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the query logic error with its own type. The base for query formation errors
            // still catches it. Registration under the literal class name happens only through the
            // string-only constructor.
            throw (this);
        }
    }


    /// <summary>
    /// This error message is intended for result query service. It catches exceptions in the domain of
    /// the query service configuration.
    /// </summary>
    [Serializable]
    public class DORVODORQueryServiceConfigurationException : DORVODORQueryServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceConfigurationException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORQueryServiceConfigurationException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORQueryServiceConfigurationException", ExMessage), "DORVODORQueryServiceConfigurationException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORQueryServiceConfigurationException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This query service configuration error derives from DORVODORQueryServiceException,
            // not from DORVODORConfigurationException. A handler for the general configuration
            // base does not catch it.
            throw (this);
        }
    }

    /// <summary>
    /// This error message is intended for configuration exceptions - exceptions thrown by a validator 
    /// </summary>
    [Serializable]
    public class DORVODORConfigurationException : DORVODORException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigurationException", ExMessage), "DORVODORConfigurationException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigurationException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }


        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This type derives straight from DORVODORException. It is the base for the
            // configuration manager, config, handler and merge errors below, so a handler for it
            // catches all of them, but not query or results errors.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORConfigurationManagerException is throw whenever there is a failure of some kind
    /// in the configuration manager 
    /// </summary>
    [Serializable]
    public class DORVODORConfigurationManagerException : DORVODORConfigurationException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationManagerException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor without error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationManagerException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigurationManagerException", ExMessage), "DORVODORConfigurationManagerException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigurationManagerException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }


        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the configuration manager error as itself. It and DORVODORConfigException are
            // siblings under DORVODORConfigurationException, so neither one's handler catches the
            // other's subtypes.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORConfigurationManagerConfigNotFoundException is throw whenever there is a failure in loading a configuration
    /// in the configuration manager 
    /// </summary>
    [Serializable]
    public class DORVODORConfigurationManagerConfigNotFoundException : DORVODORConfigurationManagerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationManagerConfigNotFoundException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor without error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationManagerConfigNotFoundException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigurationManagerConfigNotFoundException", ExMessage), "DORVODORConfigurationManagerConfigNotFoundException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigurationManagerConfigNotFoundException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }


        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the config-not-found error with its exact type. Handlers for the
            // configuration manager base and the general configuration base also catch it.
            throw (this);
        }
    }




    /// <summary>
    /// DORVODORConfigurationManagerStorageException is used to signal an error while saving the engine configuration
    /// to disk.
    /// </summary>
    [Serializable]
    public class DORVODORConfigurationManagerStorageException : DORVODORConfigurationManagerException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationManagerStorageException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor without error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigurationManagerStorageException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigurationManagerStorageException", ExMessage), "DORVODORConfigurationManagerStorageException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigurationManagerStorageException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }


        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This storage error sits under the configuration manager. It is a different type from
            // DORVODORConfigStorageException, which sits under DORVODORConfigException, so a
            // handler for one storage error does not catch the other.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORConfigException is thrown by methods associated with engine validator/engine configuration
    /// </summary>
    [Serializable]
    public class DORVODORConfigException : DORVODORConfigurationException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor without error number
        /// </summary>
        /// <param name="ExMessage"></param>

        public DORVODORConfigException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigException", ExMessage), "DORVODORConfigException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the base for the key-not-found, storage and validation errors under it. A
            // handler for this type catches all three, but not the configuration manager errors.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORConfigKeyNotFoundException is thrown by methods associated with engine validator/engine configuration
    /// </summary>
    [Serializable]
    public class DORVODORConfigKeyNotFoundException : DORVODORConfigException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigKeyNotFoundException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigKeyNotFoundException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigKeyNotFoundException", ExMessage), "DORVODORConfigKeyNotFoundException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigKeyNotFoundException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the config key-not-found error as itself. It is unrelated to
            // DORVODORQueryServiceKeyNotFoundException, so a handler for that query error does not
            // catch it.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORConfigStorageException is used to signal an error while saving the engine configuration
    /// to disk.
    /// </summary>
    [Serializable]
    public class DORVODORConfigStorageException : DORVODORConfigException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigStorageException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigStorageException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigStorageException", ExMessage), "DORVODORConfigStorageException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigStorageException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the config storage error with its own type. DORVODORConfigValidationException
            // derives from this class, so a handler for storage errors also catches validation
            // errors.
            throw (this);
        }
    }

    /// <summary>
    /// DORVODORConfigValidationException is used to signal a validation error in the engine configuration.
    /// </summary>
    [Serializable]
    public class DORVODORConfigValidationException : DORVODORConfigStorageException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigValidationException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigValidationException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigValidationException", ExMessage), "DORVODORConfigValidationException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigValidationException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This validation error derives from the config storage error, so every handler for
            // DORVODORConfigStorageException or for DORVODORConfigException also catches it.
            // Throwing the instance keeps the exact type for handlers that want validation errors
            // alone.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORConfigHandlerException is thrown by methods associated with engine validator/engine configuration
    /// </summary>
    [Serializable]
    public class DORVODORConfigHandlerException : DORVODORConfigurationException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigHandlerException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigHandlerException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigHandlerException", ExMessage), "DORVODORConfigHandlerException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigHandlerException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the config handler error as itself. It derives directly from the general
            // configuration base and has no subtypes here.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORConfigMergeException is thrown by methods associated with engine validator/engine configuration
    /// </summary>
    [Serializable]
    public class DORVODORConfigMergeException : DORVODORConfigurationException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigMergeException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {

        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigMergeException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigMergeException", ExMessage), "DORVODORConfigMergeException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigMergeException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // This is the base for merge errors. A handler for it catches the user-version-too-low
            // error. A handler for DORVODORConfigurationException catches both.
            throw (this);
        }
    }


    /// <summary>
    /// DORVODORConfigMergeUserVersionTooLowException is thrown when a configuration merge
    /// meets a user version that is too low
    /// </summary>
    [Serializable]
    public class DORVODORConfigMergeUserVersionTooLowException : DORVODORConfigMergeException
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODORConfigMergeUserVersionTooLowException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODORConfigMergeUserVersionTooLowException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODORConfigMergeUserVersionTooLowException", ExMessage), "DORVODORConfigMergeUserVersionTooLowException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODORConfigMergeUserVersionTooLowException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the user-version-too-low error with its exact type. The version comparison
            // that leads here is not done in this class; the caller decides and raises it.
            throw (this);
        }
    }


    /// <summary>
    /// This error message is intended for the event service.
    /// </summary>
    [Serializable]
    public class DORVODOREventServiceException : DORVODORException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODOREventServiceException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODOREventServiceException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODOREventServiceException", ExMessage), "DORVODOREventServiceException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODOREventServiceException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // The event service base derives straight from DORVODORException, so handlers for the
            // configuration, query or results bases do not catch it. A handler for this type
            // catches the invalid-arguments error below it.
            throw (this);
        }
    }


    /// <summary>
    /// This error message is intended for the event service when it is given invalid arguments.
    /// </summary>
    [Serializable]
    public class DORVODOREventServiceInvalidArgsException : DORVODOREventServiceException
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <param name="ExType"></param>
        /// <param name="ExMessage"></param>
        public DORVODOREventServiceInvalidArgsException(int ErrorCode, String ExType, String ExMessage)
            : base(ErrorCode, ExType, ExMessage)
        {
        }

        /// <summary>
        /// without the error number
        /// </summary>
        /// <param name="ExMessage"></param>
        public DORVODOREventServiceInvalidArgsException(String ExMessage)
            : base(DORVODORException.RegisterExceptionWithErrorService("DORVODOREventServiceInvalidArgsException", ExMessage), "DORVODOREventServiceInvalidArgsException", ExMessage)
        {
        }

        /// <summary>
        /// constructor for serializable
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected DORVODOREventServiceInvalidArgsException(SerializationInfo info,
           StreamingContext context) : base(info, context) { }

        /// <summary>
        /// virtual
        /// </summary>
        public override void ThrowMe()
        {
            // Throws the invalid-arguments error as itself, so event service handlers can tell bad
            // arguments apart from other event service failures. The error code is fixed when the
            // object is built, by the caller or by registering the literal class name.
            throw (this);
        }
    }
}
