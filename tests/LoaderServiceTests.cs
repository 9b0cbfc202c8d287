/*
 * Checks the loader service. A loader loaded from configuration registers the dispatcher factories
 * named in its Parameters, passes AssemblyPath as the default search path without repeating it,
 * and reports each kind of load failure as a project exception. RecordingDispatcherFactory is both
 * factory and dispatcher: it keeps the last search paths in a static list and hands the config
 * straight back, so a test can see exactly what the loader passed in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DORVODOR.ConfigService;
using DORVODOR.Configuration;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;
using Xunit;

namespace DORVODOR.Tests
{
    /// <summary>
    /// A dispatcher factory that remembers the search paths it was given.
    /// </summary>
    [ProgId("DORVODOR.Tests.RecordingDispatcherFactory")]
    public class RecordingDispatcherFactory : IDispatcherFactory, IDispatcher
    {
        /// <summary>
        /// Overwritten by every MakeDispatcher call; the tests read it right after a load.
        /// </summary>
        public static List<string> Paths;

        public IDispatcher MakeDispatcher(IConfig objcfg, IInteropEnumerable paths)
        {
            // Copied into a list of strings so the later assertions compare plain path sequences.
            Paths = paths.Cast<string>().ToList();
            return this;
        }

        public object DispatchFromConfig(IConfig cfg, string expected_interface)
        {
            // Returning the config unchanged lets a test read back the Parameters it supplied.
            return cfg;
        }
    }

    public class LoaderServiceTests
    {
        private static ILoaderService Service()
        {
            // Each call builds a new ServiceFactoryClass and asks it for "loader"; the first test
            // shows that a loaded loader is a different object from this one.
            return (ILoaderService)new ServiceFactoryClass().GetService("loader");
        }

        private static string AssemblyPath()
        {
            // The AssemblyPath that the config service reports under DORVODORGlobals, used as the
            // expected default search path.
            return ((IConfigurationService)new ServiceFactoryClass().GetService("config")).GetConfig("DORVODORGlobals").GetValue("AssemblyPath");
        }

        private static Config ObjectConfig(string type, string assembly, string className, params string[] parameters)
        {
            Config objcfg = new Config();
            objcfg.SetValue("type", type);
            objcfg.SetValue("assembly", assembly);
            objcfg.SetValue("class", className);
            Config parametersConfig = new Config();
            // Parameters are read as name, value pairs, so ("key", "value") sets key to value; an
            // odd count makes parameters[n + 1] run past the end and throw.
            for (int n = 0; n < parameters.Length; n += 2)
                parametersConfig.SetValue(parameters[n], parameters[n + 1]);
            objcfg.SetSubConfig("Parameters", parametersConfig);
            return objcfg;
        }

        private static Config LoaderConfig(params string[] factories)
        {
            // Each pair in factories maps a loader type name to a ProgID, for example "recording"
            // to the recording factory's ProgId.
            return ObjectConfig("dotnet", "DORVODOR.LoaderService.dll", "DORVODOR.LoaderService.LoaderService", factories);
        }

        [Fact]
        public void ALoadedLoaderServiceRegistersItsFactoriesAndAddsAssemblyPathOnce()
        {
            // Requests a loader service whose Parameters register the recording factory under the
            // type name recording.
            object loaded = Service().Load(LoaderConfig("recording", "DORVODOR.Tests.RecordingDispatcherFactory"), "ILoaderService");

            Assert.IsType<LoaderService.LoaderService>(loaded);
            Assert.NotSame(Service(), loaded);
            ILoaderService loader = (ILoaderService)loaded;

            Config objcfg = ObjectConfig("recording", "x.dll", "X", "key", "value");
            IConfig dispatched = (IConfig)loader.Load(objcfg, "IAnything");
            Assert.Equal("value", dispatched.GetValue("key"));
            // With no paths given, the loader passes AssemblyPath alone.
            Assert.Equal(new[] { AssemblyPath() }, RecordingDispatcherFactory.Paths);

            // When the caller's paths already contain AssemblyPath, it is not appended a second
            // time.
            loader.LoadWithPaths(objcfg, "IAnything", new InteropEnumerable(new[] { "first", AssemblyPath() }));
            Assert.Equal(new[] { "first", AssemblyPath() }, RecordingDispatcherFactory.Paths);
        }

        [Fact]
        public void LoadErrorsAreTheProjectErrors()
        {
            ILoaderService loader = Service();

            // Each line expects one specific error: a null config, a type with no registered
            // loader, an unknown ProgID, a ProgID whose class is not a dispatcher factory, and a
            // plain ArgumentException when a LoaderService is asked for as IErrorService.
            Assert.Throws<DORVODORNullPointerException>(() => loader.Load(null, "ILoaderService"));
            Assert.Throws<DORVODORNoSuchDispatcherFactoryError>(() => loader.Load(ObjectConfig("python", "a", "b"), "ILoaderService"));
            Assert.Throws<DORVODORDispatchFactoryProgIDNotValidError>(() => loader.Load(LoaderConfig("bad", "No.Such.ProgID"), "ILoaderService"));
            Assert.Throws<DORVODORDispatcherFactoryError>(() => loader.Load(LoaderConfig("bad", "DORVODOR.ErrorService.ErrorService"), "ILoaderService"));
            Assert.Throws<System.ArgumentException>(() => loader.Load(LoaderConfig(), "IErrorService"));
        }
    }
}
