// Stand-in for the suite's service factory (the core library is not here). One process-wide
// instance of each service by name, created by ProgID through ProgIDRegistry.
using System;
using System.Collections.Generic;
using System.IO;

namespace DORVODOR
{
    public interface IServiceFactory
    {
        object GetService(string name);
    }

    public interface ServiceFactory : IServiceFactory
    {
    }

    /// <summary>
    /// Base of the services that the factory configures after creating them.
    /// </summary>
    public abstract class Service
    {
        public virtual void Configure(string cfgstr)
        {
        }
    }

    public class ServiceFactoryClass : ServiceFactory
    {
        private static readonly Dictionary<string, string> ProgIDs = new Dictionary<string, string>
        {
            { "config", "DORVODOR.ConfigService.ConfigurationService" },
            { "event", "DORVODOR.EventService.EventService" },
            { "log", "DORVODOR.Logging.LoggingService" },
            { "results", "DORVODOR.ResultsService.ResultsService" },
            { "loader", "DORVODOR.LoaderService" },
            { "exception", "DORVODOR.ErrorService.ErrorService" },
        };

        // The loader service is configured with these named configs when it is made.
        private static readonly Dictionary<string, string> Configurations = new Dictionary<string, string>
        {
            { "loader", "DORVODORLoaders" },
        };

        private static readonly Dictionary<string, object> Services = new Dictionary<string, object>();
        private static readonly List<string> Creating = new List<string>();
        private static readonly object Padlock = new object();

        public object GetService(string name)
        {
            lock (Padlock)
            {
                object service;
                if (Services.TryGetValue(name, out service))
                    return service;
                if (!ProgIDs.ContainsKey(name))
                    throw new ArgumentException(string.Format("No service named {0}.", name));
                // A service whose creation asks for itself (an error raised while the config
                // service starts) gets an error instead of endless recursion.
                if (Creating.Contains(name))
                    throw new InvalidOperationException(string.Format("The {0} service is still being created.", name));

                Creating.Add(name);
                try
                {
                    // The config service is found beside this assembly: it is what tells the
                    // registry where AssemblyPath is.
                    Type type = name == "config"
                        ? ProgIDRegistry.FindType(ProgIDs[name], Path.GetDirectoryName(typeof(ServiceFactoryClass).Assembly.Location))
                        : ProgIDRegistry.GetTypeFromProgID(ProgIDs[name]);
                    if (type == null)
                        throw new InvalidOperationException(string.Format("The {0} service ({1}) is not registered.", name, ProgIDs[name]));
                    service = Activator.CreateInstance(type);
                    Services[name] = service;
                    if (Configurations.ContainsKey(name))
                        ((Service)service).Configure(Configurations[name]);
                    return service;
                }
                catch
                {
                    Services.Remove(name);
                    throw;
                }
                finally
                {
                    Creating.Remove(name);
                }
            }
        }
    }
}
