/*
 * Defines a tree of serializable exception classes rooted at DORVODORException and grouped by
 * subsystem. Every class repeats one pattern. A message-only constructor first calls
 * DORVODORException.RegisterExceptionWithErrorService with the class's own name and the message,
 * then chains to the three-argument constructor, which hands the returned int code, the type name
 * and the message up to the base. Each class also has a protected serialization constructor and a
 * ThrowMe override that throws the instance itself. A handler therefore sees the concrete name in
 * ExType and can catch at any level of the tree.
 */
using System;
using System.Runtime.Serialization;

namespace DORVODOR.NetExceptions
{
	/// <summary>
	/// SerializableAttribute is not inherited, so each subclass below repeats it. Together with the
	/// protected constructor, it lets formatter-based serialization rebuild the exception across
	/// boundaries.
	/// </summary>
	[Serializable]
	public class DORVODORIndexOutOfRangeException : DORVODORException
	{
		/// <summary>
		/// This constructor does not call the registration service. The code is stored exactly as
		/// given, so it suits callers that already hold a code, such as the message constructor
		/// below or subclasses chaining upward.
		/// </summary>
		public DORVODORIndexOutOfRangeException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// The registration call is an argument to this(...), so it runs before any base
		/// constructor. It runs when the object is built, not when it is thrown. For example, new
		/// DORVODORIndexOutOfRangeException("index 5 of 3") first calls
		/// RegisterExceptionWithErrorService("DORVODORIndexOutOfRangeException", "index 5 of 3"),
		/// and the int it returns becomes ErrorCode. If that call throws, no instance is built and
		/// its exception propagates instead.
		/// </summary>
		public DORVODORIndexOutOfRangeException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORIndexOutOfRangeException", ExMessage), "DORVODORIndexOutOfRangeException", ExMessage)
		{}

		/// <summary>
		/// The runtime calls this during deserialization. Because System.Exception implements
		/// ISerializable, removing it makes deserializing this type fail with a
		/// SerializationException.
		/// </summary>
		protected DORVODORIndexOutOfRangeException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		/// <summary>
		/// The thrown object's runtime type decides which catch clause matches, so a caller holding
		/// only a DORVODORException reference still reaches handlers written for this subclass.
		/// </summary>
		public override void ThrowMe()
		{
			// The stack trace is captured at this throw, so it begins inside ThrowMe rather than
			// at the caller. The method never returns normally.
			throw this;
		}
	}

	/// <summary>
	/// This is unrelated to System.NullReferenceException, and a catch for that framework type does
	/// not match it.
	/// </summary>
	[Serializable]
	public class DORVODORNullPointerException: DORVODORException 
	{
		public DORVODORNullPointerException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// The type name is written twice as a literal: once for registration and once as ExType.
		/// The compiler does not tie either literal to the class name, so renaming the class leaves
		/// both strings unchanged.
		/// </summary>
		public DORVODORNullPointerException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORNullPointerException",ExMessage),"DORVODORNullPointerException",ExMessage)
		{}

		protected DORVODORNullPointerException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This derives directly from DORVODORException, so a handler catching it needs a clause of its
	/// own or a clause for the root.
	/// </summary>
	[Serializable]
	public class DORVODORBadInputFileException: DORVODORException 
	{
		public DORVODORBadInputFileException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORBadInputFileException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORBadInputFileException",ExMessage),"DORVODORBadInputFileException",ExMessage)
		{}

		protected DORVODORBadInputFileException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}


	
	/// <summary>
	/// This exception's own message constructor goes through the same registration call. Code that
	/// reacts to a failing registration can build one with the three-argument constructor and avoid
	/// another call to that service.
	/// </summary>
	[Serializable]
	public class DORVODORExceptionServiceException: DORVODORException 
	{
		public DORVODORExceptionServiceException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// If registration fails while this constructor runs, the exception from that call replaces
		/// this one before it exists.
		/// </summary>
		public DORVODORExceptionServiceException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORExceptionServiceException",ExMessage),"DORVODORExceptionServiceException",ExMessage)
		{}

		protected DORVODORExceptionServiceException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}
	
	#region FactoryService

	/// <summary>
	/// This is the parent of DORVODORServiceFactoryConfigException below. A catch for it placed
	/// before the config catch in the same try makes the later clause unreachable, and the C#
	/// compiler rejects that order.
	/// </summary>
	[Serializable]
	public class DORVODORServiceFactoryException: DORVODORException 
	{
		public DORVODORServiceFactoryException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORServiceFactoryException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORServiceFactoryException",ExMessage),"DORVODORServiceFactoryException",ExMessage)
		{}

		protected DORVODORServiceFactoryException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// The first derived type in the file. It stays catchable as DORVODORServiceFactoryException
	/// and as DORVODORException.
	/// </summary>
	[Serializable]
	public class DORVODORServiceFactoryConfigException: DORVODORServiceFactoryException 
	{
		/// <summary>
		/// Passes the code and type straight up the chain. Each level down to DORVODORException
		/// receives the same values unchanged.
		/// </summary>
		public DORVODORServiceFactoryConfigException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// Because the derived name is registered here, a handler catching
		/// DORVODORServiceFactoryException still sees "DORVODORServiceFactoryConfigException" in
		/// ExType when this subclass was thrown.
		/// </summary>
		public DORVODORServiceFactoryConfigException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORServiceFactoryConfigException",ExMessage),"DORVODORServiceFactoryConfigException",ExMessage)
		{}

		protected DORVODORServiceFactoryConfigException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	#endregion

	#region ServiceException

	/// <summary>
	/// DORVODORInstrumentServiceException does not derive from this class. It derives from
	/// DORVODORInstrumentException, so a catch for DORVODORServiceException does not catch it.
	/// </summary>
	[Serializable]
	public class DORVODORServiceException: DORVODORException 
	{
		public DORVODORServiceException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORServiceException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORServiceException",ExMessage),"DORVODORServiceException",ExMessage)
		{}

		protected DORVODORServiceException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	#endregion
	
	#region LoggingServiceException
	
	/// <summary>
	/// This is the parent of the column-formatting exception. Both reach a DORVODORException
	/// handler, and only this one also matches catches for its own type.
	/// </summary>
	[Serializable]
	public class DORVODORLoggingException: DORVODORException 
	{
		public DORVODORLoggingException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORLoggingException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORLoggingException",ExMessage),"DORVODORLoggingException",ExMessage)
		{}

		protected DORVODORLoggingException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// Derives from DORVODORLoggingException, so a handler for logging errors also catches
	/// column-formatting errors.
	/// </summary>
	[Serializable]
	public class DORVODORBadConsoleColumnsFormattingException: DORVODORLoggingException 
	{
		public DORVODORBadConsoleColumnsFormattingException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// The code comes from registering the formatting type's own name, so it can differ from
		/// the code a DORVODORLoggingException built from the same message would get.
		/// </summary>
		public DORVODORBadConsoleColumnsFormattingException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORBadConsoleColumnsFormattingException",ExMessage),"DORVODORBadConsoleColumnsFormattingException",ExMessage)
		{}

		protected DORVODORBadConsoleColumnsFormattingException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	#endregion
	
	#region InstrumentServiceException
	
	/// <summary>
	/// Root of the instrument hierarchy. The device, argument, initialization and provider-name
	/// errors all derive from it, directly or through DORVODORInstrumentDeviceException or
	/// DORVODORInstrumentArgumentException.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentException : DORVODORException
	{
		/// <summary>
		/// This three-argument constructor is the point through which every instrument subclass
		/// passes its code and type upward. The values arrive unchanged at DORVODORException.
		/// </summary>
		public DORVODORInstrumentException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		/// <summary>
		/// An instance built directly from this class registers under
		/// "DORVODORInstrumentException". That keeps it distinguishable in ExType from any
		/// subclass.
		/// </summary>
		public DORVODORInstrumentException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentException",ExMessage),"DORVODORInstrumentException",ExMessage)
		{
		}

		protected DORVODORInstrumentException (SerializationInfo info, StreamingContext context) : base (info, context)
		{

		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This is a sibling of the device, argument, initialization and provider-name errors. It has
	/// no subclasses here, so catching it matches only itself.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentServiceException: DORVODORInstrumentException
	{
		public DORVODORInstrumentServiceException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		public DORVODORInstrumentServiceException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentServiceException",ExMessage),"DORVODORInstrumentServiceException",ExMessage)
		{
		}

		protected DORVODORInstrumentServiceException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// The connection and not-connected exceptions both derive from this class. One catch for it
	/// covers both of them, plus direct instances of it.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentDeviceException: DORVODORInstrumentException
	{
		public DORVODORInstrumentDeviceException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		public DORVODORInstrumentDeviceException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentDeviceException",ExMessage),"DORVODORInstrumentDeviceException",ExMessage)
		{
		}

		protected DORVODORInstrumentDeviceException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// Two levels below DORVODORInstrumentException. It can be caught as a device error, an
	/// instrument error or a DORVODORException.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentDeviceConnectionException: DORVODORInstrumentDeviceException
	{
		public DORVODORInstrumentDeviceConnectionException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		/// <summary>
		/// Registration uses the connection type name, not DORVODORInstrumentDeviceException. Codes
		/// are requested per concrete class.
		/// </summary>
		public DORVODORInstrumentDeviceConnectionException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentDeviceConnectionException",ExMessage), "DORVODORInstrumentDeviceConnectionException",ExMessage)
		{
		}

		protected DORVODORInstrumentDeviceConnectionException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		/// <summary>
		/// The runtime type stays DORVODORInstrumentDeviceConnectionException. A try with catches
		/// for connection, device and instrument types, in that order, enters only the first.
		/// </summary>
		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This is a sibling of the connection exception under the device class. Neither catches the
	/// other.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentDeviceNotConnectedException: DORVODORInstrumentDeviceException
	{
		public DORVODORInstrumentDeviceNotConnectedException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		/// <summary>
		/// The message constructor registers the not-connected name. The device class name does not
		/// appear in ExType for these instances.
		/// </summary>
		public DORVODORInstrumentDeviceNotConnectedException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentDeviceNotConnectedException",ExMessage), "DORVODORInstrumentDeviceNotConnectedException",ExMessage)
		{
		}

		protected DORVODORInstrumentDeviceNotConnectedException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This is the parent of DORVODORInstrumentArgumentOutOfRange. A handler for argument errors
	/// also receives the out-of-range case.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentArgumentException: DORVODORInstrumentException
	{
		public DORVODORInstrumentArgumentException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		public DORVODORInstrumentArgumentException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentArgumentException",ExMessage),"DORVODORInstrumentArgumentException",ExMessage)
		{
		}

		protected DORVODORInstrumentArgumentException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}
	
	/// <summary>
	/// This has no relation to DORVODORIndexOutOfRangeException or
	/// DORVODORMarginParameterServiceValueOutOfRangeException. Each of the three needs its own
	/// catch unless the handler catches DORVODORException.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentArgumentOutOfRange: DORVODORInstrumentArgumentException
	{
		public DORVODORInstrumentArgumentOutOfRange(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		public DORVODORInstrumentArgumentOutOfRange(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentArgumentOutOfRange",ExMessage),"DORVODORInstrumentArgumentOutOfRange",ExMessage)
		{
		}

		protected DORVODORInstrumentArgumentOutOfRange (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This derives directly from the instrument root, so only a catch for it, the instrument root
	/// or DORVODORException matches it.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentNotInitializedException: DORVODORInstrumentException
	{
		public DORVODORInstrumentNotInitializedException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		public DORVODORInstrumentNotInitializedException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentNotInitializedException",ExMessage),"DORVODORInstrumentNotInitializedException",ExMessage)
		{
		}

		protected DORVODORInstrumentNotInitializedException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// Like the initialization error, this is a direct child of the instrument root and has no
	/// subclasses here.
	/// </summary>
	[Serializable]
	public class DORVODORInstrumentBadProviderNameException: DORVODORInstrumentException
	{
		public DORVODORInstrumentBadProviderNameException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{
		}

		public DORVODORInstrumentBadProviderNameException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORInstrumentBadProviderNameException",ExMessage),"DORVODORInstrumentBadProviderNameException",ExMessage)
		{
		}

		protected DORVODORInstrumentBadProviderNameException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}
	#endregion
	
	#region MarginParameterNameException
	
	/// <summary>
	/// This is the parent of the config, not-found and value-out-of-range exceptions. A catch for
	/// it matches all three.
	/// </summary>
	[Serializable]
	public class DORVODORMarginParameterServiceException: DORVODORException 
	{
		public DORVODORMarginParameterServiceException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORMarginParameterServiceException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORMarginParameterServiceException",ExMessage),"DORVODORMarginParameterServiceException",ExMessage)
		{}

		protected DORVODORMarginParameterServiceException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	[Serializable]
	public class DORVODORMarginParameterConfigException: DORVODORMarginParameterServiceException 
	{
		public DORVODORMarginParameterConfigException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

	    /// <summary>
	    /// The registration and ExType both use the config name. A margin handler can tell config
	    /// errors from not-found errors by type test or by ExType.
	    /// </summary>
	    public DORVODORMarginParameterConfigException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORMarginParameterConfigException",ExMessage),"DORVODORMarginParameterConfigException",ExMessage)
		{}

		protected DORVODORMarginParameterConfigException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This is a sibling of the config and value-out-of-range exceptions. None of the three derives
	/// from another.
	/// </summary>
	[Serializable]
	public class DORVODORMarginParameterNotFoundException: DORVODORMarginParameterServiceException 
	{
		public DORVODORMarginParameterNotFoundException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

	    public DORVODORMarginParameterNotFoundException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORMarginParameterNotFoundException",ExMessage),"DORVODORMarginParameterNotFoundException",ExMessage)
		{}

		protected DORVODORMarginParameterNotFoundException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	[Serializable]
	public class DORVODORMarginParameterServiceValueOutOfRangeException: DORVODORMarginParameterServiceException 
	{
		public DORVODORMarginParameterServiceValueOutOfRangeException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// This message constructor has the same shape as its siblings. Only the type name passed
		/// to registration and to ExType differs.
		/// </summary>
		public DORVODORMarginParameterServiceValueOutOfRangeException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORMarginParameterServiceValueOutOfRangeException",ExMessage),"DORVODORMarginParameterServiceValueOutOfRangeException",ExMessage)
		{}

        protected DORVODORMarginParameterServiceValueOutOfRangeException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}
	#endregion
	
	#region LoaderExceptions


	/// <summary>
	/// This is the parent of three loader errors: the ProgID, dispatcher-factory and
	/// no-such-dispatcher-factory errors. One catch for it covers all of them.
	/// </summary>
	[Serializable]
	public class DORVODORLoaderServiceError: DORVODORException 
	{
		public DORVODORLoaderServiceError(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORLoaderServiceError(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORLoaderServiceError",ExMessage),"DORVODORLoaderServiceError",ExMessage)
		{}

		protected DORVODORLoaderServiceError (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This derives from the loader base, not from DORVODORDispatcherFactoryError, so a
	/// dispatcher-factory catch does not match it.
	/// </summary>
	[Serializable]
	public class DORVODORDispatchFactoryProgIDNotValidError: DORVODORLoaderServiceError 
	{
		public DORVODORDispatchFactoryProgIDNotValidError(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORDispatchFactoryProgIDNotValidError(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORDispatchFactoryProgIDNotValidError",ExMessage),"DORVODORDispatchFactoryProgIDNotValidError",ExMessage)
		{}

		protected DORVODORDispatchFactoryProgIDNotValidError (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// DORVODORDispatcherFactoryError and DORVODORNoSuchDispatcherFactoryError are siblings under
	/// DORVODORLoaderServiceError. Neither one catches the other.
	/// </summary>
	[Serializable]
	public class DORVODORDispatcherFactoryError: DORVODORLoaderServiceError 
	{
		public DORVODORDispatcherFactoryError(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORDispatcherFactoryError(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORDispatcherFactoryError",ExMessage),"DORVODORDispatcherFactoryError",ExMessage)
		{}

		protected DORVODORDispatcherFactoryError (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This registers under its own name. ExType therefore separates it from
	/// DORVODORDispatcherFactoryError even when a shared DORVODORLoaderServiceError handler catches
	/// both.
	/// </summary>
	[Serializable]
	public class DORVODORNoSuchDispatcherFactoryError: DORVODORLoaderServiceError 
	{
		public DORVODORNoSuchDispatcherFactoryError(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORNoSuchDispatcherFactoryError(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORNoSuchDispatcherFactoryError",ExMessage),"DORVODORNoSuchDispatcherFactoryError",ExMessage)
		{}

		protected DORVODORNoSuchDispatcherFactoryError (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}
	#endregion
	
	#region UtilitiesExceptions
	
	/// <summary>
	/// This is the root of a three-level chain: utilities, trash, then the not-enabled and
	/// permissions exceptions.
	/// </summary>
	[Serializable]
	public class DORVODORUtilitiesException: DORVODORException 
	{
		public DORVODORUtilitiesException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORUtilitiesException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORUtilitiesException",ExMessage),"DORVODORUtilitiesException",ExMessage)
		{}

		protected DORVODORUtilitiesException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This is the middle level of the utilities chain. It matches both trash subclasses as well as
	/// direct instances.
	/// </summary>
	[Serializable]
	public class DORVODORUtilitiesTrashException: DORVODORUtilitiesException 
	{
		public DORVODORUtilitiesTrashException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORUtilitiesTrashException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORUtilitiesTrashException",ExMessage),"DORVODORUtilitiesTrashException",ExMessage)
		{}

		protected DORVODORUtilitiesTrashException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This sits three levels below DORVODORException. A try that catches this exception, the trash
	/// exception and the utilities exception must list them in that order.
	/// </summary>
	[Serializable]
	public class DORVODORUtilitiesTrashNotEnabledException: DORVODORUtilitiesTrashException 
	{
		public DORVODORUtilitiesTrashNotEnabledException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORUtilitiesTrashNotEnabledException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORUtilitiesTrashNotEnabledException",ExMessage),"DORVODORUtilitiesTrashNotEnabledException",ExMessage)
		{}

		protected DORVODORUtilitiesTrashNotEnabledException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// A sibling of the not-enabled exception. A handler for DORVODORUtilitiesTrashException
	/// catches both of them.
	/// </summary>
	[Serializable]
	public class DORVODORUtilitiesTrashPermissionsNotGrantedException: DORVODORUtilitiesTrashException 
	{
		public DORVODORUtilitiesTrashPermissionsNotGrantedException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// A permissions instance thrown here reaches a DORVODORUtilitiesException handler if no
		/// nearer catch exists.
		/// </summary>
		public DORVODORUtilitiesTrashPermissionsNotGrantedException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORUtilitiesTrashPermissionsNotGrantedException",ExMessage),"DORVODORUtilitiesTrashPermissionsNotGrantedException",ExMessage)
		{}

		protected DORVODORUtilitiesTrashPermissionsNotGrantedException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}
	#endregion
	
	#region CompressedStorageExceptions

	/// <summary>
	/// This is the parent of the duplicate-resource-name exception. A catch for it matches both.
	/// </summary>
	[Serializable]
	public class DORVODORCompressedStorageException: DORVODORException 
	{
		public DORVODORCompressedStorageException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		public DORVODORCompressedStorageException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORCompressedStorageException",ExMessage),"DORVODORCompressedStorageException",ExMessage)
		{}

		protected DORVODORCompressedStorageException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			throw this;
		}
	}

	/// <summary>
	/// This is the only subclass of the compressed-storage exception. It follows the same
	/// constructor and ThrowMe pattern as every other class.
	/// </summary>
	[Serializable]
	public class DORVODORCompressedStorageDuplicateResourceNameException: DORVODORCompressedStorageException 
	{
		public DORVODORCompressedStorageDuplicateResourceNameException(int ErrorCode, string ExType, string ExMessage):base(ErrorCode,  ExType,  ExMessage)
		{}

		/// <summary>
		/// As with every class, the type name is registered when the object is constructed, so code
		/// that builds instances without throwing them still triggers the service call.
		/// </summary>
		public DORVODORCompressedStorageDuplicateResourceNameException(string ExMessage):this(DORVODORException.RegisterExceptionWithErrorService("DORVODORCompressedStorageDuplicateResourceNameException",ExMessage),"DORVODORCompressedStorageDuplicateResourceNameException",ExMessage)
		{}

		protected DORVODORCompressedStorageDuplicateResourceNameException (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public override void ThrowMe()
		{
			// Throwing this instance from here leaves ThrowMe at the top of the stack trace, so
			// the caller appears one frame below it.
			throw this;
		}
	}

	#endregion
	}
