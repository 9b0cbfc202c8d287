// Stand-ins for the suite's core helpers: config URLs of files, loading classes named by
// LoaderDefinitions, and the machine's bitness and Python installations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DORVODOR.ConfigService;
using DORVODOR.NetExceptions;
using Microsoft.Win32;

namespace DORVODOR.CoreLib
{
    public static class Helpers
    {
        public static string GetConfigURLFromFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            return (extension == ".scg" ? "scg://" : extension == ".exe" ? "exe://" : "xml://") + fileName;
        }

        public static string DORVODORExceptionToString(Exception e)
        {
            return e is DORVODORException ? e.ToString() : e.GetType().Name + ": " + e.Message;
        }
    }

    /// <summary>
    /// Creates classes named in LoaderDefinitions configs: a sub-config per class name, with the
    /// file of its "assembly" and the full name of its "class".
    /// </summary>
    public class ConfigDefinitionLoader
    {
        public List<string> AssemblySearchPaths = new List<string>();
        public List<IConfig> Configs = new List<IConfig>();

        public static IConfig GlobalLoaderDefinitionsConfig
        {
            get { return ((IConfigurationService)new ServiceFactoryClass().GetService("config")).GetConfig("LoaderDefinitions"); }
        }

        public T Load<T>(string className)
        {
            IConfig definition = Configs.Where(c => c.HasSubConfig(className)).Select(c => c.GetSubConfig(className)).FirstOrDefault();
            if (definition == null)
                throw new DORVODORConfigKeyNotFoundException(string.Format("No loader definition for {0}.", className));

            string assemblyPath = ((IConfigurationService)new ServiceFactoryClass().GetService("config")).GetConfig("DORVODORGlobals").GetValue("AssemblyPath");
            string file = AssemblySearchPaths.Concat(new[] { assemblyPath })
                .Select(p => Path.Combine(p, definition.GetValue("assembly"))).FirstOrDefault(File.Exists);
            Assembly assembly = file == null ? null : ProgIDRegistry.LoadAssembly(file);
            if (assembly == null)
                throw new DORVODORDispatcherFactoryError(string.Format("Assembly {0} was not found.", definition.GetValue("assembly")));
            return (T)Activator.CreateInstance(assembly.GetType(definition.GetValue("class"), true));
        }
    }

    public static class BitnessHelpers
    {
        public static bool RunningOn64BitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }

    public enum PythonBitness
    {
        python32,
        python64
    }

    public class PythonInformation
    {
        public bool Exists { get; set; }
        public PythonBitness Bitness { get; set; }
    }

    /// <summary>
    /// Python installations as their installers register them: InstallPath under
    /// SOFTWARE\Python\PythonCore\&lt;version&gt; (64-bit) or the same under Wow6432Node (32-bit).
    /// </summary>
    public class PythonHelpers
    {
        public static readonly PythonHelpers Instance = new PythonHelpers();

        public PythonInformation Python25Information
        {
            get { return Find("2.5"); }
        }

        public PythonInformation Python26Information
        {
            get { return Find("2.6"); }
        }

        public PythonInformation Python27Information
        {
            get { return Find("2.7"); }
        }

        private static PythonInformation Find(string version)
        {
            foreach (PythonBitness bitness in new[] { PythonBitness.python64, PythonBitness.python32 })
            {
                string key = string.Format(@"SOFTWARE\{0}Python\PythonCore\{1}\InstallPath", bitness == PythonBitness.python32 ? @"Wow6432Node\" : "", version);
                using (RegistryKey installPath = Registry.LocalMachine.OpenSubKey(key))
                {
                    string folder = installPath == null ? null : installPath.GetValue("") as string;
                    if (folder != null && Directory.Exists(folder))
                        return new PythonInformation { Exists = true, Bitness = bitness };
                }
            }
            return new PythonInformation { Exists = false, Bitness = PythonBitness.python64 };
        }
    }
}
