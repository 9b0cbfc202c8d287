/*
 * Defines a tree of serializable exceptions that can cross COM boundaries, all rooted at
 * DORVODORException, and each carries an HRESULT, a type string and a message. Every class can be
 * built in two ways. One takes an explicit error code and type string. The other takes only a
 * message, and then the static RegisterExceptionWithErrorService asks an error service for an
 * HRESULT; it reaches that service through the factory held in SFactory, which all classes share.
 * The type string and message are written by GetObjectData, read back by the protected
 * serialization constructors and joined by ToString. Subclasses add no state: they fix their type
 * string, forward to their parent and redeclare ThrowMe.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using DORVODOR;

namespace DORVODOR.NetExceptions {
  /// <summary>
  /// Root of the tree. Because it derives from COMException, the HRESULT given at construction
  /// becomes ErrorCode and travels with the exception. The type string and a copy of the message
  /// sit in private fields so they survive serialization and feed ToString. Constructors are not
  /// inherited, so each subclass below redeclares the three constructor forms.
  /// </summary>
  [SerializableAttribute()]
  public class DORVODORException : COMException {
    /// <summary>
    /// Type string set by the constructors. The message-only constructors here store their own
    /// class name in it, for example "DORVODORDataException"; the three-argument form stores
    /// whatever the caller passes.
    /// </summary>
    private string ExceptionType;
    /// <summary>
    /// Copy of the message. The public constructor passes the same string to COMException, so it
    /// starts equal to Message, but ToString and DORVODORExceptionMessage read this field instead.
    /// </summary>
    private string ExceptionMessage;
    
    /// <summary>
    /// Static and declared in the root, so one factory is shared by every class in the tree. It
    /// stays null until SFactory is first read or assigned.
    /// </summary>
    private static IServiceFactory factory;
    /// <summary>
    /// Supplies the factory used by RegisterExceptionWithErrorService, and a host can assign its
    /// own before any message-only constructor runs. On the first read with nothing assigned, a
    /// ServiceFactoryClass is created and cached. Assigning null only makes the next read create a
    /// fresh one.
    /// </summary>
    public static IServiceFactory SFactory {
      get {
        if(factory == null) factory = new ServiceFactoryClass();
        return factory;
      }
      set {
        factory = value;
      }
    }
    /// <summary>
    /// Builds the exception from values already known and does not contact the error service.
    /// ErrorCode becomes the COMException HRESULT, and ExMessage becomes both Message and the
    /// private copy. Every subclass's three-argument constructor ends here.
    /// </summary>
    public DORVODORException(int ErrorCode, 
                        String ExType,
                        String ExMessage) : 
      base(ExMessage, ErrorCode) {
      ExceptionType = ExType;
      ExceptionMessage = ExMessage;
    }
    
    /// <summary>
    /// Rebuilds a serialized instance. The base restores the standard exception state, and the two
    /// keys read here must match those written in GetObjectData. Without this, type and message
    /// would come back null after a round trip.
    /// </summary>
    protected DORVODORException(SerializationInfo info,
                           StreamingContext context) 
      : base(info, context) {
      if(info != null) {
        ExceptionType = info.GetString("ExceptionType");
        ExceptionMessage = info.GetString("ExceptionMessage");
      }
    }

    /// <summary>
    /// Message-only form with the fixed type "DORVODORException". Its HRESULT is fetched before the
    /// object exists, which is why that lookup is a static method: a constructor initializer can
    /// call only static members. If no service is found, the HRESULT is the COM unspecified-error
    /// value.
    /// </summary>
    public DORVODORException(String ExMessage) 
        : this(RegisterExceptionWithErrorService("DORVODORException", ExMessage), 
               "DORVODORException",
               ExMessage)
    {
    }

    /// <summary>
    /// Turns a type name and message into an HRESULT. Fetching the "exception" service and casting
    /// it to IErrorService happen inside a try whose catch swallows any failure, which leaves the
    /// variable null so the fallback code is returned. Once a service exists, the CreateException
    /// call, both interface casts, SetMessage and hresult() run outside the try, so a failure there
    /// propagates out of the calling constructor.
    /// </summary>
    protected static int RegisterExceptionWithErrorService(String type, String message)
    {
      IErrorService theErrorService = null;
      try {
        theErrorService = (IErrorService)(SFactory.GetService("exception"));
      }
      catch (Exception) {
      }
      // Also reached when the factory returns null, so a host with no error service still gets a
      // usable exception, just without a registered record.
      if (theErrorService == null) 
          return unchecked((int)0x80004005); // UnspecifiedError

      // One object returned by CreateException serves as both writer and reader. The message is
      // stored through ISSACreateErrorInfo, then the HRESULT is read back from the same object
      // through ISSAErrorInfo.
      ISSACreateErrorInfo createErrInfo = (ISSACreateErrorInfo)theErrorService.CreateException(type);
      createErrInfo.SetMessage(message);
      return ((ISSAErrorInfo)createErrInfo).hresult();
    }

    /// <summary>
    /// Throws the instance itself. It is virtual, and every subclass in the tree overrides it with
    /// the same body. Throwing a stored object makes its stack trace start at this throw, not where
    /// the object was built.
    /// </summary>
    public virtual void ThrowMe() { throw this; }

    /// <summary>
    /// Read-only view of the type string. There is no setter, so the value changes only through
    /// construction or deserialization.
    /// </summary>
    public string DORVODORExceptionType {
      get {
        return ExceptionType;
      }
    }
    
    /// <summary>
    /// Returns the stored copy of the message, not the inherited Message property.
    /// </summary>
    public string DORVODORExceptionMessage {
      get {
        return ExceptionMessage;
      }
    }

    /// <summary>
    /// Replaces the default exception text, so no stack trace, inner exception or HRESULT appears.
    /// For example, type "DORVODORDataException" with message "bad row" gives
    /// "DORVODORDataException: bad row". A null field adds nothing, because string concatenation
    /// treats null as empty.
    /// </summary>
    override public String ToString() {
      return ExceptionType + ": " + ExceptionMessage;
    }
    
    /// <summary>
    /// Writes the base exception state first, then the two extra values under the keys the
    /// protected constructor reads back. No subclass adds fields or overrides this, so these two
    /// keys cover the whole tree.
    /// </summary>
    override public void GetObjectData(SerializationInfo info,
                                       StreamingContext context) {
      base.GetObjectData(info,context);
      
      if(info != null) {
        info.AddValue("ExceptionType", ExceptionType);
        info.AddValue("ExceptionMessage", ExceptionMessage);
      }
    }
  }

  /// <summary>
  /// Branch for register access failures; catching it also catches the RegisterSpace exceptions
  /// below it. The Serializable attribute is not inherited, which is why it is repeated on every
  /// subclass here.
  /// </summary>
  [Serializable]
  public class DORVODORRegisterAccessException : DORVODORException {
    // Exception raised registers have failed
    public DORVODORRegisterAccessException(int ErrorCode, 
                                      String ExType,
                                      String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    /// <summary>
    /// Registers with the error service under its own class name and stores that same name as the
    /// type string. The registered record and ToString therefore agree on the type, and every
    /// subclass repeats this with its own name.
    /// </summary>
    public DORVODORRegisterAccessException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORRegisterAccessException", ExMessage), 
               "DORVODORRegisterAccessException",
               ExMessage)
    {
    }

    /// <summary>
    /// Serialization constructor. It adds nothing because the root already restores the type and
    /// message, but it must exist for a subclass instance to be deserialized.
    /// </summary>
    protected DORVODORRegisterAccessException(SerializationInfo info,
                                         StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Middle level of the register branch. The child-not-found and bad-info exceptions derive from
  /// it, so one handler for this type receives both.
  /// </summary>
  [Serializable]
  public class DORVODORRegisterSpaceException : DORVODORRegisterAccessException {
    // Exception raised by RegisterSpace object
    public DORVODORRegisterSpaceException(int ErrorCode, 
                                     String ExType,
                                     String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    /// <summary>
    /// The three-argument form above accepts any type string, while this one always uses
    /// "DORVODORRegisterSpaceException".
    /// </summary>
    public DORVODORRegisterSpaceException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORRegisterSpaceException", ExMessage), 
               "DORVODORRegisterSpaceException",
               ExMessage)
    {
    }

    protected DORVODORRegisterSpaceException(SerializationInfo info,
                                   StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Deepest register case, reached by handlers for DORVODORRegisterSpaceException,
  /// DORVODORRegisterAccessException or DORVODORException.
  /// </summary>
  [Serializable]
  public class DORVODORRegisterSpaceChildNotFoundException : 
  DORVODORRegisterSpaceException {
    // Exception raised by RegisterSpace object when no child exists
    public DORVODORRegisterSpaceChildNotFoundException(int ErrorCode, 
                                                  String ExType,
                                                  String ExMessage) :
      base(ErrorCode, ExType, ExMessage) {
    }

    /// <summary>
    /// Passing the full class name as the service type ties the registered record to this exact
    /// class rather than to any of its parents.
    /// </summary>
    public DORVODORRegisterSpaceChildNotFoundException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORRegisterSpaceChildNotFoundException", ExMessage), 
               "DORVODORRegisterSpaceChildNotFoundException",
               ExMessage)
    {
    }

    protected DORVODORRegisterSpaceChildNotFoundException(SerializationInfo info,
                                    StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Sibling of the child-not-found exception under DORVODORRegisterSpaceException, so a handler
  /// for one does not catch the other.
  /// </summary>
  [Serializable]
  public class DORVODORRegisterSpaceBadInfoException : DORVODORRegisterSpaceException {
    // Exception raised by RegisterSpace object when struct fields are bad
    public DORVODORRegisterSpaceBadInfoException(int ErrorCode, 
                                            String ExType,
                                            String ExMessage) :
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORRegisterSpaceBadInfoException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORRegisterSpaceBadInfoException", ExMessage), 
               "DORVODORRegisterSpaceBadInfoException",
               ExMessage)
    {
    }

    protected DORVODORRegisterSpaceBadInfoException(SerializationInfo info,
                                    StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Root of the data branch, directly under DORVODORException and separate from the register and
  /// results branches. It splits into a result-data group and a row group.
  /// </summary>
  [Serializable]
  public class DORVODORDataException : DORVODORException {
    // Exception raised by when data exceptions occur.
    public DORVODORDataException(int ErrorCode, 
                            String ExType,
                            String ExMessage) :
      base(ErrorCode, ExType, ExMessage) {
    }

    /// <summary>
    /// If the service is missing, many classes end up with the same fallback ErrorCode. ErrorCode
    /// alone then does not identify the kind of failure, but the type string and runtime class
    /// still do.
    /// </summary>
    public DORVODORDataException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORDataException", ExMessage), 
               "DORVODORDataException",
               ExMessage)
    {
    }

    protected DORVODORDataException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Result-data group under DORVODORDataException and parent of the field-name and key-not-found
  /// exceptions. DORVODORResultDataRowException is its sibling, not its child.
  /// </summary>
  [Serializable]
  public class DORVODORResultDataException : DORVODORDataException{
    // Exception raised by the result data object.
    public DORVODORResultDataException(int ErrorCode, 
                                  String ExType,
                                  String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultDataException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultDataException", ExMessage), 
               "DORVODORResultDataException",
               ExMessage)
    {
    }

    protected DORVODORResultDataException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Direct child of DORVODORResultDataException, so a handler for the result-data group or the
  /// data branch receives it.
  /// </summary>
  [Serializable]
  public class DORVODORResultDataFieldNameException : 
  DORVODORResultDataException{
    // Exception raised by the result data object.
    public DORVODORResultDataFieldNameException(int ErrorCode, 
                                           String ExType,
                                           String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultDataFieldNameException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultDataFieldNameException", ExMessage), 
               "DORVODORResultDataFieldNameException",
               ExMessage)
    {
    }

    protected DORVODORResultDataFieldNameException(SerializationInfo info,
                                   StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Sibling of the field-name exception under DORVODORResultDataException.
  /// </summary>
  [Serializable]
  public class DORVODORResultDataKeyNotFoundException : 
  DORVODORResultDataException{
    // Exception raised by the result data object.
    public DORVODORResultDataKeyNotFoundException(int ErrorCode, 
                                             String ExType,
                                             String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultDataKeyNotFoundException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultDataKeyNotFoundException", ExMessage), 
               "DORVODORResultDataKeyNotFoundException",
               ExMessage)
    {
    }

    protected DORVODORResultDataKeyNotFoundException(SerializationInfo info,
                                                StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  
  /// <summary>
  /// Row group, placed directly under DORVODORDataException rather than under
  /// DORVODORResultDataException despite the shared ResultData prefix. A handler for the
  /// result-data group therefore does not receive it.
  /// </summary>
  [Serializable]
  public class DORVODORResultDataRowException : 
  DORVODORDataException{
    // Exception raised by the result data object.
    public DORVODORResultDataRowException(int ErrorCode, 
                                     String ExType,
                                     String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultDataRowException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultDataRowException", ExMessage), 
               "DORVODORResultDataRowException",
               ExMessage)
    {
    }

    protected DORVODORResultDataRowException(SerializationInfo info,
                                                   StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Only child of the row group, reached by handlers for DORVODORResultDataRowException and
  /// DORVODORDataException.
  /// </summary>
  [Serializable]
  public class DORVODORResultDataRowIncorrectParentException : 
  DORVODORResultDataRowException{
    // Exception raised by the result data object.
    public DORVODORResultDataRowIncorrectParentException(int ErrorCode, 
                                                    String ExType,
                                                    String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultDataRowIncorrectParentException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultDataRowIncorrectParentException", ExMessage), 
               "DORVODORResultDataRowIncorrectParentException",
               ExMessage)
    {
    }

    protected DORVODORResultDataRowIncorrectParentException(
                                                       SerializationInfo info,
                                                       StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Root of the results branch, the largest in the tree. The factory, writer, storage and recovery
  /// groups all sit beneath it.
  /// </summary>
  [Serializable]
  public class DORVODORResultsException : DORVODORException{
    public DORVODORResultsException(int ErrorCode, 
                               String ExType,
                               String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsException", ExMessage), 
               "DORVODORResultsException",
               ExMessage)
    {
    }

    /// <summary>
    /// Constructors are not inherited, so this serialization constructor has to be restated here
    /// even though it only forwards.
    /// </summary>
    protected DORVODORResultsException(SerializationInfo info,
                                       StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Factory group under DORVODORResultsException with two children: the template exception and a
  /// summarizer-interface exception.
  /// </summary>
  [Serializable]
  public class DORVODORResultsFactoryException : DORVODORResultsException{
    public DORVODORResultsFactoryException(int ErrorCode, 
                                      String ExType,
                                      String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsFactoryException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsFactoryException", ExMessage), 
               "DORVODORResultsFactoryException",
               ExMessage)
    {
    }

    protected DORVODORResultsFactoryException(SerializationInfo info,
                                                    StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Child of the factory group, so handlers for DORVODORResultsFactoryException and
  /// DORVODORResultsException both catch it.
  /// </summary>
  [Serializable]
  public class DORVODORResultsFactoryTemplateException : 
  DORVODORResultsFactoryException{
    public DORVODORResultsFactoryTemplateException(int ErrorCode, 
                                              String ExType,
                                              String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsFactoryTemplateException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsFactoryTemplateException", ExMessage), 
               "DORVODORResultsFactoryTemplateException",
               ExMessage)
    {
    }

    protected DORVODORResultsFactoryTemplateException(SerializationInfo info,
                                      StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Factory-side summarizer exception. A class with the same suffix sits under
  /// DORVODORResultsWriterException, and the two share no parent below DORVODORResultsException, so
  /// a handler for one does not catch the other.
  /// </summary>
  [Serializable]
  public class DORVODORResultsFactorySummarizerDoesNotImplementICommitterInterface : 
  DORVODORResultsFactoryException{
    public DORVODORResultsFactorySummarizerDoesNotImplementICommitterInterface(
      int ErrorCode, 
      String ExType,
      String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsFactorySummarizerDoesNotImplementICommitterInterface(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsFactorySummarizerDoesNotImplementICommitterInterface", ExMessage), 
               "DORVODORResultsFactorySummarizerDoesNotImplementICommitterInterface",
               ExMessage)
    {
    }

    protected DORVODORResultsFactorySummarizerDoesNotImplementICommitterInterface(
                                                                             SerializationInfo info, 
                                                                             StreamingContext context) : 
    base(info, context) {
    }
    
    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Writer group under DORVODORResultsException. Most results exceptions live here, including the
  /// key, commit and outerloop-stream groups, so catching this type covers all of them.
  /// </summary>
  [Serializable]
  public class DORVODORResultsWriterException : DORVODORResultsException{
    public DORVODORResultsWriterException(int ErrorCode, 
                                     String ExType,
                                     String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsWriterException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsWriterException", ExMessage), 
               "DORVODORResultsWriterException",
               ExMessage)
    {
    }

    protected DORVODORResultsWriterException(SerializationInfo info,
                                   StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Direct child of the writer group, sibling of the file-open and file-write exceptions rather
  /// than a parent of them.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterFileReadException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterFileReadException(int ErrorCode, 
                                            String ExType,
                                            String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterFileReadException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterFileReadException", ExMessage), 
               "DORVODORResultWriterFileReadException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterFileReadException(SerializationInfo info,
                                               StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Direct child of the writer group; unrelated to DORVODORResultWriterResultsLockedException
  /// apart from that shared parent.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterColumnsLockedException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterColumnsLockedException(int ErrorCode, 
                                                 String ExType,
                                                 String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterColumnsLockedException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterColumnsLockedException", ExMessage), 
               "DORVODORResultWriterColumnsLockedException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterColumnsLockedException(SerializationInfo info,
                                           StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Key group inside the writer group and parent of the metadata-key and column not-found
  /// exceptions.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterKeyException : DORVODORResultsWriterException{
    public DORVODORResultWriterKeyException(int ErrorCode, 
                                       String ExType,
                                       String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterKeyException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterKeyException", ExMessage), 
               "DORVODORResultWriterKeyException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterKeyException(SerializationInfo info,
                                 StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Child of the key group, so a handler for DORVODORResultWriterKeyException receives it along
  /// with the column case.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterMetadataKeyNotFoundException : 
  DORVODORResultWriterKeyException {
    public DORVODORResultWriterMetadataKeyNotFoundException(int ErrorCode, String ExType,
                                              String ExMessage)
      : base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterMetadataKeyNotFoundException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterMetadataKeyNotFoundException", ExMessage), 
               "DORVODORResultWriterMetadataKeyNotFoundException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterMetadataKeyNotFoundException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Sibling of the metadata-key exception under DORVODORResultWriterKeyException.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterColumnNotFoundException : 
  DORVODORResultWriterKeyException {
    public DORVODORResultWriterColumnNotFoundException(int ErrorCode, String ExType,
                                              String ExMessage)
      : base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterColumnNotFoundException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterColumnNotFoundException", ExMessage), 
               "DORVODORResultWriterColumnNotFoundException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterColumnNotFoundException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Commit group inside the writer group. Besides the template and metadata children, it is also
  /// the parent of DORVODOROuterloopStreamException, so handlers for commit failures receive
  /// outerloop-stream failures too.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterCommitException : DORVODORResultsWriterException{
    public DORVODORResultWriterCommitException(int ErrorCode, 
                                          String ExType,
                                          String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterCommitException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterCommitException", ExMessage), 
               "DORVODORResultWriterCommitException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterCommitException(SerializationInfo info,
                                    StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Child of the commit group, next to the template-mismatch case.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterCommitTemplateRequiredException : 
  DORVODORResultWriterCommitException{
    public DORVODORResultWriterCommitTemplateRequiredException(int ErrorCode, 
                                                          String ExType,
                                                          String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterCommitTemplateRequiredException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterCommitTemplateRequiredException", ExMessage), 
               "DORVODORResultWriterCommitTemplateRequiredException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterCommitTemplateRequiredException(SerializationInfo info,
                                            StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Child of the commit group; a handler for the template-required exception does not catch it.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterCommitTemplateMismatchException : 
  DORVODORResultWriterCommitException{
    public DORVODORResultWriterCommitTemplateMismatchException(int ErrorCode, 
                                                          String ExType,
                                                          String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterCommitTemplateMismatchException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterCommitTemplateMismatchException", ExMessage), 
               "DORVODORResultWriterCommitTemplateMismatchException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterCommitTemplateMismatchException(SerializationInfo info,
                                            StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Third direct child of the commit group.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterCommitMetadataRequiredException : 
  DORVODORResultWriterCommitException{
    public DORVODORResultWriterCommitMetadataRequiredException(int ErrorCode, 
                                                          String ExType,
                                                          String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterCommitMetadataRequiredException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterCommitMetadataRequiredException", ExMessage), 
               "DORVODORResultWriterCommitMetadataRequiredException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterCommitMetadataRequiredException(SerializationInfo info,
                                            StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Outerloop-stream group placed under the commit group. Its full chain is
  /// DORVODORResultWriterCommitException, DORVODORResultsWriterException, DORVODORResultsException,
  /// DORVODORException and COMException.
  /// </summary>
  [Serializable]
  public class DORVODOROuterloopStreamException : 
  DORVODORResultWriterCommitException{
    // Exception raised by the outerloop stream.
    public DORVODOROuterloopStreamException(int ErrorCode, 
                                       String ExType,
                                       String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODOROuterloopStreamException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODOROuterloopStreamException", ExMessage), 
               "DORVODOROuterloopStreamException",
               ExMessage)
    {
    }

    protected DORVODOROuterloopStreamException(SerializationInfo info,
                                     StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// One of two children of the outerloop-stream group; it also reaches every commit and writer
  /// handler.
  /// </summary>
  [Serializable]
  public class DORVODOROuterloopStreamMetadataChangedException : 
  DORVODOROuterloopStreamException{
    // Exception raised by the outerloop stream.
    public DORVODOROuterloopStreamMetadataChangedException(int ErrorCode, 
                                                      String ExType,
                                                      String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODOROuterloopStreamMetadataChangedException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODOROuterloopStreamMetadataChangedException", ExMessage), 
               "DORVODOROuterloopStreamMetadataChangedException",
               ExMessage)
    {
    }

    protected DORVODOROuterloopStreamMetadataChangedException(SerializationInfo info,
                                   StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Sibling of the metadata-changed case under DORVODOROuterloopStreamException.
  /// </summary>
  [Serializable]
  public class DORVODOROuterloopStreamOuterColumnsChangedException : 
  DORVODOROuterloopStreamException{
    // Exception raised by the outerloop stream.
    public DORVODOROuterloopStreamOuterColumnsChangedException(int ErrorCode, 
                                                          String ExType,
                                                          String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODOROuterloopStreamOuterColumnsChangedException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODOROuterloopStreamOuterColumnsChangedException", ExMessage), 
               "DORVODOROuterloopStreamOuterColumnsChangedException",
               ExMessage)
    {
    }

    protected DORVODOROuterloopStreamOuterColumnsChangedException(
                                                             SerializationInfo info, StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Direct child of the writer group, separate from the file-read and file-write exceptions.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterFileOpenException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterFileOpenException(int ErrorCode, 
                                            String ExType,
                                            String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterFileOpenException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterFileOpenException", ExMessage), 
               "DORVODORResultWriterFileOpenException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterFileOpenException(SerializationInfo info,
                                  StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Derives from DORVODORResultsWriterException, not from the system IndexOutOfRangeException, so
  /// a handler for the system type does not catch it.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterIndexOutOfRangeException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterIndexOutOfRangeException(int ErrorCode, 
                                                   String ExType,
                                                   String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterIndexOutOfRangeException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterIndexOutOfRangeException", ExMessage), 
               "DORVODORResultWriterIndexOutOfRangeException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterIndexOutOfRangeException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Direct child of the writer group; the file-read, file-open and file-write cases share only
  /// that parent.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterFileWriteException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterFileWriteException(int ErrorCode, 
                                             String ExType,
                                             String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterFileWriteException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterFileWriteException", ExMessage), 
               "DORVODORResultWriterFileWriteException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterFileWriteException(SerializationInfo info,
                                           StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Direct child of the writer group, distinct from the columns-locked exception.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterResultsLockedException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterResultsLockedException(int ErrorCode, 
                                                 String ExType,
                                                 String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterResultsLockedException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterResultsLockedException", ExMessage), 
               "DORVODORResultWriterResultsLockedException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterResultsLockedException(SerializationInfo info,
                                           StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Direct child of the writer group, paired by name with
  /// DORVODORResultWriterNoCommittersExistException, which is its sibling.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterCommittersExistException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterCommittersExistException(int ErrorCode, 
                                                   String ExType,
                                                   String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterCommittersExistException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterCommittersExistException", ExMessage), 
               "DORVODORResultWriterCommittersExistException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterCommittersExistException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// The class name has no Exception suffix. The type string and the registered service type still
  /// use the name exactly as written.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterMissingRequiredColumns : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterMissingRequiredColumns(int ErrorCode, 
                                                 String ExType,
                                                 String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterMissingRequiredColumns(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterMissingRequiredColumns", ExMessage), 
               "DORVODORResultWriterMissingRequiredColumns",
               ExMessage)
    {
    }

    protected DORVODORResultWriterMissingRequiredColumns(SerializationInfo info,
                                           StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Also lacks the Exception suffix, so ToString output begins with
  /// "DORVODORResultWriterInvalidData".
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterInvalidData : DORVODORResultsWriterException{
    public DORVODORResultWriterInvalidData(int ErrorCode, 
                                      String ExType,
                                      String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterInvalidData(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterInvalidData", ExMessage), 
               "DORVODORResultWriterInvalidData",
               ExMessage)
    {
    }

    protected DORVODORResultWriterInvalidData(SerializationInfo info,
                                StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Sibling of the committers-exist exception, directly under the writer group.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterNoCommittersExistException : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterNoCommittersExistException(int ErrorCode, 
                                                     String ExType,
                                                     String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterNoCommittersExistException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterNoCommittersExistException", ExMessage), 
               "DORVODORResultWriterNoCommittersExistException",
               ExMessage)
    {
    }

    protected DORVODORResultWriterNoCommittersExistException(
                                                        SerializationInfo info, 
                                                        StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Writer-side counterpart of the factory summarizer exception. Only a handler for
  /// DORVODORResultsException or higher receives both.
  /// </summary>
  [Serializable]
  public class DORVODORResultWriterSummarizerDoesNotImplementICommitterInterface : 
  DORVODORResultsWriterException{
    public DORVODORResultWriterSummarizerDoesNotImplementICommitterInterface(
                                                                        int ErrorCode, 
                                                                        String ExType,
                                                                        String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultWriterSummarizerDoesNotImplementICommitterInterface(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultWriterSummarizerDoesNotImplementICommitterInterface", ExMessage), 
               "DORVODORResultWriterSummarizerDoesNotImplementICommitterInterface",
               ExMessage)
    {
    }

    protected DORVODORResultWriterSummarizerDoesNotImplementICommitterInterface(
                                                                           SerializationInfo info, 
                                                                           StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Storage group under DORVODORResultsException, parent of the duplicate-guid and
  /// repository-update exceptions.
  /// </summary>
  [Serializable]
  public class DORVODORResultsStorageException : DORVODORResultsException{
    public DORVODORResultsStorageException(int ErrorCode, 
                                      String ExType,
                                      String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsStorageException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsStorageException", ExMessage), 
               "DORVODORResultsStorageException",
               ExMessage)
    {
    }

    protected DORVODORResultsStorageException(SerializationInfo info,
                                    StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Child of the storage group, so a handler for DORVODORResultsStorageException also receives it.
  /// </summary>
  [Serializable]
  public class DORVODORResultsStorageDuplicateGuidException : 
  DORVODORResultsStorageException{
    // Exception raised by the Results Storage object.
    public DORVODORResultsStorageDuplicateGuidException(int ErrorCode, 
                                            String ExType,
                                            String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsStorageDuplicateGuidException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsStorageDuplicateGuidException", ExMessage), 
               "DORVODORResultsStorageDuplicateGuidException",
               ExMessage)
    {
    }

    protected DORVODORResultsStorageDuplicateGuidException(SerializationInfo info,
                                             StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Sibling of the duplicate-guid case under the storage group.
  /// </summary>
  [Serializable]
  public class DORVODORResultsStorageRepositoryNeedsUpdateException : 
  DORVODORResultsStorageException{
    // Exception raised by the Results Storage object.
    public DORVODORResultsStorageRepositoryNeedsUpdateException(int ErrorCode, 
                                                    String ExType,
                                                    String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsStorageRepositoryNeedsUpdateException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsStorageRepositoryNeedsUpdateException", ExMessage), 
               "DORVODORResultsStorageRepositoryNeedsUpdateException",
               ExMessage)
    {
    }

    protected DORVODORResultsStorageRepositoryNeedsUpdateException(SerializationInfo info,
                                     StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }

  /// <summary>
  /// Recovery group, the last child of DORVODORResultsException, with one child of its own.
  /// </summary>
  [Serializable]
  public class DORVODORResultsRecoveryException : DORVODORResultsException {
    // Exception raised by the results recovery object.
    public DORVODORResultsRecoveryException(int ErrorCode, 
                                       String ExType,
                                       String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    public DORVODORResultsRecoveryException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsRecoveryException", ExMessage), 
               "DORVODORResultsRecoveryException",
               ExMessage)
    {
    }

    protected DORVODORResultsRecoveryException(SerializationInfo info,
                                     StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
  
  /// <summary>
  /// Only child of the recovery group, reached by handlers for DORVODORResultsRecoveryException,
  /// DORVODORResultsException or the root.
  /// </summary>
  [Serializable]
  public class DORVODORResultsRecoveryDirectoryReadException : DORVODORResultsRecoveryException {
    // Exception raised by the results recovery object.
    public DORVODORResultsRecoveryDirectoryReadException(int ErrorCode, 
                                       String ExType,
                                       String ExMessage) : 
      base(ErrorCode, ExType, ExMessage) {
    }

    /// <summary>
    /// Like every message-only constructor, it asks the error service for an HRESULT while
    /// constructing, so creating this exception can itself throw if the service's creation call
    /// fails.
    /// </summary>
    public DORVODORResultsRecoveryDirectoryReadException(String ExMessage) 
        : base(RegisterExceptionWithErrorService("DORVODORResultsRecoveryDirectoryReadException", ExMessage), 
               "DORVODORResultsRecoveryDirectoryReadException",
               ExMessage)
    {
    }

    protected DORVODORResultsRecoveryDirectoryReadException(SerializationInfo info,
                                     StreamingContext context) :
    base(info, context) {
    }

    override public void ThrowMe() { throw this; }
  }
}
