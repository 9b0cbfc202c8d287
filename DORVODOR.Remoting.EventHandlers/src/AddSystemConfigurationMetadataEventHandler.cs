/*
 * Adds metadata from the system configuration to a results writer when its event is raised. Handle
 * takes the writer from the event arguments and asks the service factory's config service for the
 * Metadata sub-config under "stress:". If one is found, it passes it to a
 * StressConfigMetadataAdder, which modifies the writer. The object is also its own dispatcher, so
 * a loader that asks for an IEventHandler gets this same instance back.
 */
using System;
using System.Linq;

using DORVODOR.NetExceptions;

using DORVODOR.ResultsService;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;

namespace DORVODOR.Remoting.EventHandlers
{
    public class AddSystemConfigurationMetadataEventHandler : IEventHandler, IDispatcher
    {

        /// <summary>
        /// Factory the config service is fetched from on every Handle call; it is set once, in a
        /// constructor.
        /// </summary>
        private IServiceFactory _sf;

        public AddSystemConfigurationMetadataEventHandler()
        {
            _sf = new ServiceFactoryClass();
        }

        /// <summary>
        /// Uses the given factory instead of a new ServiceFactoryClass, so the caller decides where
        /// the config comes from.
        /// </summary>
        public AddSystemConfigurationMetadataEventHandler(IServiceFactory sf)
        {
            _sf = sf;
        }

        /// <summary>
        /// Handle the setup event.
        /// </summary>
        /// <param name="args"></param>
        public void Handle(IInteropEnumerable args)
        {
            if (args != null)
            {
                Object[] argsArray = args.Cast<object>().ToArray();
                int resultArgIndex = 0;
                // With one argument the writer is the first; with two or more it is the second,
                // e.g. args {x, writer, y} give index 1.
                if (argsArray.Count() > 1)
                {
                    resultArgIndex++;
                }
                // An empty argument list fails here with an IndexOutOfRangeException rather than
                // the invalid-args exception.
                ResultWriter writer = argsArray[resultArgIndex] as ResultWriter;

                if (writer == null)
                {
                    throw new DORVODOREventServiceInvalidArgsException("Event arg could not be cast to IResultWriter.");
                }

                IConfig metadataConfig = GetMetadataConfig();
                // With no Metadata config the writer is left as it was.
                if (metadataConfig != null)
                {
                    IResultWriterModifier metadataAdder = new StressConfigMetadataAdder(GetMetadataConfig());
                    metadataAdder.Modify(writer);
                }

            }
            else
            {
                throw new DORVODOREventServiceInvalidArgsException("Event args passed in were null");
            }
        }

        private IConfig GetMetadataConfig()
        {
            IConfigurationService cs = _sf.GetService("config") as IConfigurationService;
            IConfig stressConfig = cs.GetConfig("stress:");
 
            IConfig metadataConfig = null;
            // Any exception from GetSubConfig is swallowed, so a failed lookup gives null and
            // Handle skips the modification.
            try
            {
                metadataConfig = stressConfig.GetSubConfig("Metadata");
            }
            catch
            {
            }

            return metadataConfig;

        }
        /// <summary>
        /// Returns this handler when IEventHandler is the expected interface
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="expected_interface"></param>
        /// <returns></returns>
        public object DispatchFromConfig(IConfig cfg, string expected_interface)
        {
            // The match is exact and case-sensitive; any other name, null included, throws.
            if (expected_interface != "IEventHandler")
            {
                throw new DORVODORDispatcherFactoryError(String.Format("{0} is not a supported Interface. Only IEventHandler supported", expected_interface));
            }

            return this;
        }
    }
}
