/*
 * Forwards log messages to the event service as "test_public_log" events, but only those in
 * category "Public" at exception level; all others are dropped.
 */
using System;
using DORVODOR.Remoting;
using Utility;
using DORVODOR.CoreLib;
using DORVODOR;
using DORVODOR.ResultsService;

namespace DORVODOR.HostFramework
{
    public class RemoteLogHandler : Remotable, ILogHandler
    {
        #region ILogHandler Members
        protected IEventService _eventService;
        /// <summary>
        /// Shared by every instance and fetched once on first use; each instance then caches it in
        /// _eventService, which Dispose clears so the next access reloads it from this static
        /// field.
        /// </summary>
        static IEventService _realEventService;
        const string PUBLICHINT = "Public";
        private IEventService eventService
        {
            get
            {
                if (_eventService == null)
                {
                    if (_realEventService == null)
                    {
                        IServiceFactory tmpServiceFactory = new ServiceFactoryClass();
                        _realEventService = (IEventService)(tmpServiceFactory.GetService("event"));
                    }
                    _eventService = _realEventService;
                }
                return _eventService;
            }
        }
        public void HandleMessage(string logEntry, string Category, LogLevel LogLevel, LogType LogType, DateTime dateTimeStamp)
        {
            if (Category == PUBLICHINT && LogLevel == LogLevel.Exception)
            {
                // The entry is wrapped in a one-element list as the event's argument.
                eventService.Raise("test_public_log", new InteropEnumerable(new object[] { logEntry }));
            }
        }

        #endregion

        public override void Dispose()
        {
            _eventService = null;
        }
    }
}
