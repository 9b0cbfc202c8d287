using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR.LoaderService
{
    [Guid("5730AFBC-1DDD-47bc-8F37-EA641841DAE7")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("DORVODOR.LoaderService")]
    public class LoaderService : Service, ILoaderService, IDispatcher
    {
        private IConfigurationService _cfgsvc;
        private IDispatcherFactoryManager _dispatcher_manager;
        string _assembly_dir;

        public LoaderService()
        {
            IServiceFactory sf = new ServiceFactoryClass();
            _cfgsvc = (IConfigurationService)sf.GetService("config");
            _dispatcher_manager = new DispatcherFactoryManager();
            // The parameterless constructor is the one COM activation uses; it always reads the
            // global assembly path.
            _assembly_dir = _cfgsvc.GetConfig("DORVODORGlobals").GetValue("AssemblyPath");
        }

        public LoaderService(IConfigurationService cfgsvc, IDispatcherFactoryManager loader_manager)
        {
            _cfgsvc = cfgsvc;
            _dispatcher_manager = loader_manager;
            // A null config service leaves the assembly path null, which makes LoadWithPaths pass
            // the caller's paths through untouched.
            if (cfgsvc != null)
                _assembly_dir = _cfgsvc.GetConfig("DORVODORGlobals").GetValue("AssemblyPath");
            else
                _assembly_dir = null;
        }

        #region Implementation of ILoaderService

        /// <summary>
        /// Reads a configuration from a given config object and returns a typed dispatcher
        /// object - ready to be bound to.
        /// </summary>
        /// <param name="objcfg">The config object that was derived from a parsing of a higher-level config file.</param>
        /// <param name="expected_interface">The interface that should be implemented by the object loaded.</param>
        /// <param name="paths">The search paths handed to the dispatcher factory.</param>
        /// <returns>A typed dispatcher object - ready to be bound to.</returns>
        /// <exception cref="DORVODORNullPointerException">If the objcfg object is null.</exception>
        /// <exception cref="DORVODORNoSuchDispatcherFactoryError">
        /// If objects of the type listed in the type section of the objcfg do not have a dispatcher_factory associated with them.
        /// </exception>
        public object LoadWithPaths(IConfig objcfg, string expected_interface, IInteropEnumerable paths)
        {
            if (objcfg == null)
                throw new DORVODORNullPointerException("objcfg is null.");
            
            List<String> myPaths = new List<String>();
            // The caller's paths keep their order, and the assembly folder is appended once only
            // if absent. E.g. ["a","lib"] with folder "lib" stays ["a","lib"]; ["a"] becomes
            // ["a","lib"].
            if (_assembly_dir != null)
            {
                myPaths.AddRange(paths.Cast<string>());
                if (!myPaths.Contains(_assembly_dir))
                    myPaths.Add(_assembly_dir);
            }

            string objtype = objcfg.GetValue("type");
            // Only the Parameters section reaches the dispatcher; the factory itself receives the
            // whole objcfg.
            IConfig typecfg = objcfg.GetSubConfig("Parameters");

            // The "type" value selects the factory, so it must match a key registered through
            // Configure.
            IDispatcherFactory factory = _dispatcher_manager.GetDispatcherFactory(objtype);
            IDispatcher loader;
            if (_assembly_dir != null) {
              loader = factory.MakeDispatcher(objcfg, new InteropEnumerable(myPaths));
            } else {
              loader = factory.MakeDispatcher(objcfg, paths);
            }

            return loader.DispatchFromConfig(typecfg, expected_interface);
        }

        /// <summary>
        /// Reads a configuration from a given config object and returns a typed dispatcher
        /// object - ready to be bound to.
        /// </summary>
        /// <param name="objcfg">The config object that was derived from a parsing of a higher-level config file.</param>
        /// <param name="expected_interface">The interface that should be implemented by the object loaded.</param>
        /// <returns>A typed dispatcher object - ready to be bound to.</returns>
        /// <exception cref="DORVODORNullPointerException">If the objcfg object is null.</exception>
        /// <exception cref="DORVODORNoSuchDispatcherFactoryError">
        /// If objects of the type listed in the type section of the objcfg do not have a dispatcher_factory associated with them.
        /// </exception>
        public object Load(IConfig objcfg, string expected_interface)
        {
            // Same as LoadWithPaths with an empty path list; the assembly folder is still added
            // when set.
            return LoadWithPaths(objcfg, expected_interface, new InteropEnumerable());
        }

        #endregion

        #region Overridden Service Methods
        public override void Configure(string cfgstr)
        {
            IConfig basecfg = _cfgsvc.GetConfig(cfgstr);
            ConfigureLoaders(basecfg);
        }

        private void ConfigureLoaders(IConfig basecfg)
        {
            // Each key is a factory name and its value a ProgID. Registration stops at the first
            // failure, leaving earlier entries registered.
            foreach (string loader in basecfg.GetKeys())
            {
                string progid = basecfg.GetValue(loader);
                _dispatcher_manager.Add(loader, progid);          
            }
        }
        #endregion

        #region Overridden Dispatcher methods
        public object DispatchFromConfig(IConfig cfg, string expected_interface)
        {            
            // Check that this coclass implements the expected
            // interface (i.e. ILoaderService).
            if (!string.IsNullOrEmpty(expected_interface))
            {
                bool found = false;
                foreach (Type type in GetType().GetInterfaces())
                {
                    // Compares the bare interface name, without namespace, so any interface
                    // sharing that name matches.
                    if (type.Name == expected_interface)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    throw new ArgumentException("The class does not implement the expected interface.");                    
            }


            // When loaded as a component itself, the Parameters section doubles as the
            // name-to-ProgID table, and this instance is returned as the dispatcher.
            ConfigureLoaders(cfg);                                                    
            return this;
        }
        #endregion
    }
}
