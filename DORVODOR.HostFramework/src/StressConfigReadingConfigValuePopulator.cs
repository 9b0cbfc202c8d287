/*
 * Fills configuration values from the system configuration values that a launched program reports.
 * The loader creates it through DispatchFromConfig, which reads the wanted key names and
 * subscribes it to the system_configuration_recieved event. Handle stores the config carried by
 * that event, and PopulateConfig copies the wanted keys from it into a target config.
 * DispatchFromConfig must run before PopulateConfig or GetModifiedValues, because the key list is
 * built there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR.HostFramework
{
    class StressConfigReadingConfigValuePopulator : IConfigValuePopulator,IDispatcher,IEventHandler
    {
        private IEventService _es;
        private List<string> expectedkeys;
        private IConfig _recievedconfig;

        #region IConfigValuePopulator Members

        /// <summary>
        /// Before any event has arrived, every wanted key is set to the text "Stress config not yet
        /// available"; a key that the received config lacks is set to an empty string.
        /// </summary>
        public void PopulateConfig(ConfigService.IConfig config)
        {
            foreach(var key in expectedkeys)
            {
                config.SetValue(key, ExtractValue(key,_recievedconfig));
            }
        }

        /// <summary>
        /// Returns the key list itself, so the caller and this object share it.
        /// </summary>
        public List<string> GetModifiedValues()
        {
            return expectedkeys;
        }

        #endregion

        private string ExtractValue(string key, IConfig stressconfig)
        {
            string ret = "";
            if(stressconfig == null)
            {
                ret = "Stress config not yet available";
                return ret;
            }
            try
            {
                ret = stressconfig.GetValue(key);
            }
            catch(DORVODORConfigKeyNotFoundException)
            {
                ret = "";
            }
            return ret;
        }

        private IEventService GetEventService()
        {
            if (_es == null)
            {
                _es = (IEventService)(new ServiceFactoryClass()).GetService("event");
            }
            return _es;
        }

        #region IDispatcher Members

        /// <summary>
        /// Each setting whose key name starts with "key" names one wanted key: key1=OS, key2=Memory
        /// and mode=x give the list [OS, Memory]. Calling it again rebuilds the list and registers
        /// for the event again.
        /// </summary>
        public object DispatchFromConfig(ConfigService.IConfig cfg, string expected_interface)
        {
            expectedkeys = new List<string>();
            foreach(string key in cfg.GetKeys())
            {
                if(key.StartsWith("key"))
                {
                    expectedkeys.Add(cfg.GetValue(key));
                }
            }

            GetEventService().RegisterHandler("system_configuration_recieved", this);
            return this;
        }

        #endregion

        #region IEventHandler Members

        /// <summary>
        /// Only the first argument is used, and it must be an IConfig; an empty argument list or
        /// any other type throws DORVODOREventServiceInvalidArgsException.
        /// </summary>
        public void Handle(IInteropEnumerable args)
        {
            if (args.Count() < 1)
            {
                throw new DORVODOREventServiceInvalidArgsException("Event requires an IConfig as the first argument.");
            }
            _recievedconfig = args.OfType<object>().ToArray()[0] as IConfig;
            if (_recievedconfig == null)
            {
                throw new DORVODOREventServiceInvalidArgsException("Event requires an IConfig as the first argument. Recieved argument was not a config.");
            }
        }

        #endregion
    }
}
