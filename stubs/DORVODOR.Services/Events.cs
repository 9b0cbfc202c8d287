// Stand-in for the suite's "event" service: handlers by event name, registered in code or
// configured under EventHandlers/<event> in the settings (loaded through the loader on the
// event's first raise). The handler registered last is called first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR
{
    public interface IEventHandler
    {
        void Handle(IInteropEnumerable args);
    }

    public interface IEventService
    {
        long RegisterHandler(string eventName, IEventHandler handler);
        void RemoveHandler(long cookie);
        void Raise(string eventName, IInteropEnumerable args);
    }

    /// <summary>
    /// Calls a delegate with the event's arguments, converted to its parameter types.
    /// </summary>
    public class DORVODOREventToDelegateEvent : IEventHandler
    {
        private readonly Delegate _target;

        public DORVODOREventToDelegateEvent(Delegate target)
        {
            _target = target;
        }

        public void Handle(IInteropEnumerable args)
        {
            ParameterInfo[] parameters = _target.Method.GetParameters();
            object[] values = args.Cast<object>().Take(parameters.Length).ToArray();
            for (int n = 0; n < values.Length; n++)
            {
                if (values[n] is IConvertible && !parameters[n].ParameterType.IsInstanceOfType(values[n]))
                    values[n] = Convert.ChangeType(values[n], parameters[n].ParameterType);
            }
            _target.DynamicInvoke(values);
        }
    }
}

namespace DORVODOR.EventService
{
    public class EventService : IEventService
    {
        private readonly List<KeyValuePair<long, KeyValuePair<string, IEventHandler>>> _handlers = new List<KeyValuePair<long, KeyValuePair<string, IEventHandler>>>();
        private readonly List<string> _configured = new List<string>();
        private long _nextCookie = 1;

        public long RegisterHandler(string eventName, IEventHandler handler)
        {
            lock (_handlers)
            {
                long cookie = _nextCookie++;
                _handlers.Add(new KeyValuePair<long, KeyValuePair<string, IEventHandler>>(cookie, new KeyValuePair<string, IEventHandler>(eventName, handler)));
                return cookie;
            }
        }

        public void RemoveHandler(long cookie)
        {
            lock (_handlers)
                _handlers.RemoveAll(h => h.Key == cookie);
        }

        public void Raise(string eventName, IInteropEnumerable args)
        {
            LoadConfiguredHandlers(eventName);
            List<IEventHandler> handlers;
            lock (_handlers)
                handlers = _handlers.Where(h => h.Value.Key == eventName).Select(h => h.Value.Value).Reverse().ToList();
            foreach (IEventHandler handler in handlers)
            {
                args.Reset();
                handler.Handle(args);
            }
        }

        private void LoadConfiguredHandlers(string eventName)
        {
            lock (_configured)
            {
                if (_configured.Contains(eventName))
                    return;
                _configured.Add(eventName);
            }
            IServiceFactory sf = new ServiceFactoryClass();
            IConfig handlers;
            try
            {
                handlers = ((IConfigurationService)sf.GetService("config")).GetConfig("EventHandlers/" + eventName);
            }
            catch (DORVODORConfigKeyNotFoundException)
            {
                return;
            }
            ILoaderService loader = (ILoaderService)sf.GetService("loader");
            foreach (string name in handlers.GetSubConfigKeys())
                RegisterHandler(eventName, (IEventHandler)loader.Load(handlers.GetSubConfig(name), "IEventHandler"));
        }
    }
}
