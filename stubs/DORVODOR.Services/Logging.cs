// Stand-in for the suite's "log" service: a logger per GetLogger call, announced with the
// logger_setup event; each entry goes to the handlers added to its logger.
using System;
using System.Collections.Generic;
using DORVODOR.CoreLib;
using Utility;

namespace Utility
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Warning,
        Error,
        Exception
    }

    public enum LogType
    {
        None,
        Normal,
        Debug,
        Trace,
        File,
        Error
    }

    /// <summary>
    /// Stands for the system event log: entries go to standard error.
    /// </summary>
    public class EventLogger
    {
        public void LogEvent(string message, string detail, LogType type)
        {
            Console.Error.WriteLine("{0}: {1} {2}", type, message, detail);
        }
    }
}

namespace DORVODOR
{
    public interface ILogger
    {
        LogLevel DefaultLogLevel { get; set; }
        LogType DefaultLogType { get; set; }
        void Log(string message, LogLevel level, LogType type);
        void QuickLog(string message);
    }

    public interface ILoggingService
    {
        ILogger GetLogger(string name);
    }

    public interface ILogHandler
    {
        void HandleMessage(string logEntry, string Category, LogLevel LogLevel, LogType LogType, DateTime dateTimeStamp);
    }

    public interface ILogHandlerManager
    {
        void Add(ILogHandler handler);
    }
}

namespace DORVODOR.Logging
{
    public class LoggingService : ILoggingService
    {
        public ILogger GetLogger(string name)
        {
            Logger logger = new Logger(name);
            IEventService events = (IEventService)new ServiceFactoryClass().GetService("event");
            events.Raise("logger_setup", new InteropEnumerable(new object[] { logger }));
            return logger;
        }

        private class Logger : ILogger, ILogHandlerManager
        {
            private readonly string _category;
            private readonly List<ILogHandler> _handlers = new List<ILogHandler>();

            public Logger(string category)
            {
                _category = category;
                DefaultLogLevel = LogLevel.Info;
                DefaultLogType = LogType.Normal;
            }

            public LogLevel DefaultLogLevel { get; set; }

            public LogType DefaultLogType { get; set; }

            public void Add(ILogHandler handler)
            {
                _handlers.Add(handler);
            }

            public void Log(string message, LogLevel level, LogType type)
            {
                foreach (ILogHandler handler in _handlers)
                    handler.HandleMessage(message, _category, level, type, DateTime.Now);
            }

            public void QuickLog(string message)
            {
                Log(message, DefaultLogLevel, DefaultLogType);
            }
        }
    }
}
