// Stand-in for the suite's "dotnet" dispatcher factory: loads the object config's assembly
// from the search paths and creates its class.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR.Loaders
{
    [ProgId("DORVODOR.DotNetDispatcherFactory")]
    public class DotNetDispatcherFactory : IDispatcherFactory
    {
        public IDispatcher MakeDispatcher(IConfig objcfg, IInteropEnumerable paths)
        {
            string assemblyFile = objcfg.GetValue("assembly");
            string className = objcfg.GetValue("class");

            string file = paths.Cast<string>().Select(p => Path.Combine(p, assemblyFile))
                .Concat(new[] { assemblyFile }).FirstOrDefault(File.Exists);
            Assembly assembly = file == null ? null : ProgIDRegistry.LoadAssembly(file);
            if (assembly == null)
                throw new DORVODORDispatcherFactoryError(string.Format("Assembly {0} was not found in the search paths.", assemblyFile));

            Type type = assembly.GetType(className);
            if (type == null)
                throw new DORVODORDispatcherFactoryError(string.Format("Class {0} is not in {1}.", className, assemblyFile));

            object created = Activator.CreateInstance(type);
            return created as IDispatcher ?? new ObjectDispatcher(created);
        }

        /// <summary>
        /// Hands out a created object that is no dispatcher itself.
        /// </summary>
        private class ObjectDispatcher : IDispatcher
        {
            private readonly object _created;

            public ObjectDispatcher(object created)
            {
                _created = created;
            }

            public object DispatchFromConfig(IConfig cfg, string expected_interface)
            {
                if (!string.IsNullOrEmpty(expected_interface) && _created.GetType().GetInterface(expected_interface) == null)
                    throw new ArgumentException(string.Format("{0} does not implement {1}.", _created.GetType().FullName, expected_interface));
                return _created;
            }
        }
    }
}
