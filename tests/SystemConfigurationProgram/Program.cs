using System;
using DORVODOR;
using DORVODOR.ConfigService;
using DORVODOR.Configuration;
using DORVODOR.CoreLib;

namespace DORVODOR.Tests
{
    /// <summary>
    /// Attaches with init and saves what it reads of this machine as stress:SystemConfigurationValues.
    /// </summary>
    public static class SystemConfigurationProgram
    {
        public static void Main()
        {
            IServiceFactory sf = new ServiceFactoryClass();
            ((IEventService)sf.GetService("event")).Raise("init", new InteropEnumerable(new object[0]));
            Config values = new Config();
            values.SetValue("MachineName", Environment.MachineName);
            ((IConfigurationService)sf.GetService("config")).SaveConfig("stress:SystemConfigurationValues", values);
        }
    }
}
