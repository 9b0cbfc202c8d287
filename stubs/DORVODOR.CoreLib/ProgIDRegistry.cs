// Stand-in for the COM class registry (there is no COM under Mono). A ProgID names the class
// whose [ProgId] matches, else whose full name equals it, among the assemblies in AssemblyPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DORVODOR
{
    public static class ProgIDRegistry
    {
        /// <summary>
        /// The class registered under the ProgID, or null when none is.
        /// </summary>
        public static Type GetTypeFromProgID(string progid)
        {
            IConfigurationService cs = (IConfigurationService)new ServiceFactoryClass().GetService("config");
            return FindType(progid, cs.GetConfig("DORVODORGlobals").GetValue("AssemblyPath"));
        }

        public static Type FindType(string progid, string folder)
        {
            List<Type> types = new List<Type>();
            foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                Assembly assembly = LoadAssembly(file);
                if (assembly == null)
                    continue;
                try
                {
                    types.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException e)
                {
                    types.AddRange(e.Types.Where(t => t != null));
                }
            }
            types = types.Where(t => t.IsClass && !t.IsAbstract).ToList();

            Type found = types.FirstOrDefault(t =>
            {
                ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
                return attribute != null && attribute.Value == progid;
            });
            return found ?? types.FirstOrDefault(t => t.FullName == progid);
        }

        /// <summary>
        /// The assembly in the file, taken from those already loaded when one has its name, so
        /// that a type has one identity in the process. Null when the file holds none.
        /// </summary>
        public static Assembly LoadAssembly(string file)
        {
            try
            {
                AssemblyName name = AssemblyName.GetAssemblyName(file);
                Assembly loaded = AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => a.GetName().Name == name.Name);
                return loaded ?? Assembly.LoadFrom(file);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
