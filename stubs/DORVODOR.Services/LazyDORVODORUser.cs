// Stand-in for the suite's base of classes that use the core services, each got from the
// service factory on first use unless given.
namespace DORVODOR
{
    public abstract class LazyDORVODORUser
    {
        private IConfigurationService _configService;
        private IEventService _eventService;
        private ILoggingService _loggingService;

        protected IConfigurationService _ConfigService
        {
            get { return _configService ?? (_configService = (IConfigurationService)new ServiceFactoryClass().GetService("config")); }
            set { _configService = value; }
        }

        protected IEventService _EventService
        {
            get { return _eventService ?? (_eventService = (IEventService)new ServiceFactoryClass().GetService("event")); }
            set { _eventService = value; }
        }

        protected ILoggingService _LoggingService
        {
            get { return _loggingService ?? (_loggingService = (ILoggingService)new ServiceFactoryClass().GetService("log")); }
            set { _loggingService = value; }
        }
    }
}
