/*
 * Builds a throwaway installation for the tests in a uniquely named temp folder. The static
 * constructor writes settings.xml there, points DORVODOR_CONFIG at it and makes the plans and
 * templates folders, so the first touch of any static member sets up the environment the services
 * read. Bin is the test assembly's folder and goes into the settings as AssemblyPath, while Build
 * sits two levels above it. NewFolder, Write and Zip let tests lay out files and packages under
 * Root, each in a fresh folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace DORVODOR.Tests
{
    /// <summary>
    /// The tests' own installation: settings in a fresh folder, named by DORVODOR_CONFIG, with
    /// the test plans and templates folders beside them.
    /// </summary>
    public static class Installation
    {
        /// <summary>
        /// A new GUID in 32-digit N form makes each process's root distinct, so files from earlier
        /// runs are never reused.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "dorvodor-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The folder holding the test assembly; it becomes AssemblyPath in the settings and
        /// MONO_PATH below.
        /// </summary>
        public static readonly string Bin = Path.GetDirectoryName(typeof(Installation).Assembly.Location);

        static Installation()
        {
            Directory.CreateDirectory(Root);
            string settings = Path.Combine(Root, "settings.xml");
            // string.Format fills {0} with Bin; any literal brace added to this template must be
            // doubled, or Format throws.
            File.WriteAllText(settings, string.Format(@"<Settings>
  <DORVODORGlobals AssemblyPath=""{0}"" HostHandshakeServer=""localhost"" HostHandshakePort=""47810"" HookFactoryTcpPort=""47811"" />
  <DORVODORLoaders dotnet=""DORVODOR.DotNetDispatcherFactory"" />
  <LoaderDefinitions />
  <Summarizers>
    <Mean type=""dotnet"" assembly=""Executive.exe"" class=""DORVODOR.Examples.MeanSummarizer""><Parameters column=""Value"" by=""Voltage"" /></Mean>
    <Broken type=""dotnet"" assembly=""Executive.exe"" class=""DORVODOR.Examples.MeanSummarizer""><Parameters column=""Missing"" by=""Voltage"" /></Broken>
  </Summarizers>
  <EventHandlers><init><Attach type=""dotnet"" assembly=""DORVODOR.Remoting.EventHandlers.dll"" class=""DORVODOR.Remoting.EventHandlers.DORVODORInitEventHandler""><Parameters /></Attach></init></EventHandlers>
  <HostAutomation>
    <TestPlans directory=""./plans"" />
    <SystemConfigurationTemplates directory=""./templates"" />
  </HostAutomation>
</Settings>", Bin));
            // Set only after the file is written, so whatever reads DORVODOR_CONFIG finds the
            // complete settings.
            Environment.SetEnvironmentVariable("DORVODOR_CONFIG", settings);
            Environment.SetEnvironmentVariable("MONO_PATH", Bin);
            // These match the ./plans and ./templates entries written above and the Plans and
            // Templates properties.
            Directory.CreateDirectory(Path.Combine(Root, "plans"));
            Directory.CreateDirectory(Path.Combine(Root, "templates"));
        }

        /// <summary>
        /// The folder of the built example programs.
        /// </summary>
        public static readonly string Build = Path.GetFullPath(Path.Combine(Bin, "..", "..", "build"));

        public static string Plans
        {
            get { return Path.Combine(Root, "plans"); }
        }

        public static string Templates
        {
            get { return Path.Combine(Root, "templates"); }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static void Write(string folder, Dictionary<string, string> files)
        {
            foreach (KeyValuePair<string, string> file in files)
            {
                // A key such as "sub/a.txt" needs its parent folder made first; CreateDirectory
                // does nothing when the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file.Key)));
                File.WriteAllText(Path.Combine(folder, file.Key), file.Value);
            }
        }

        public static string Zip(string path, Dictionary<string, string> files)
        {
            string folder = NewFolder();
            Write(folder, files);
            // CreateFromDirectory throws if path already exists, so callers pass a new path; the
            // staging folder is left under Root.
            ZipFile.CreateFromDirectory(folder, path);
            return path;
        }
    }
}
