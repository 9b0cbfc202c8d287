using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using DORVODOR.CompressedStorage;
using Utility;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// Static helpers that list, cache and unpack packaged system configuration templates kept in a
    /// configured directory; the cache lives in a "cache" subdirectory of that same directory.
    /// </summary>
    public class SystemConfigurationTemplates
    {
        public static readonly string SystemConfigurationQuery = "HostAutomation/SystemConfigurationTemplates";
        public static readonly string PackageExtension = ".syc";
        public static readonly string TemplateName = "systemconfiguration.xml";
        public static readonly string ExecutableName = "systemconfiguration.exe";
        public static readonly string SubdirectoryName = "systemconfiguration";
        private static readonly string CacheDirectoryName = "cache";

        //cache for the logger
        private static ILogger _logger = null;

        //pointer to the logger object
        private static ILogger _Logger
        {
            get
            {
                //create it if it doesn't already exist
                if (_logger == null)
                {
                    // The logger is created on first use and then reused for every later call;
                    // this lazy creation has no locking.
                    ILoggingService log_service = (ILoggingService)(new ServiceFactoryClass()).
                        GetService("log");
                    _logger = log_service.GetLogger(
                        "HostAutomationFramework.SystemConfiguration");
                    _logger.DefaultLogType = LogType.File;
                    _logger.DefaultLogLevel = LogLevel.Info;
                }

                //return it
                return _logger;
            }
        }

        //points to the cache directory
        public static string CacheDirectory
        {
            get
            {
                // The cache sits under the templates directory, so every read of this property
                // makes a fresh config service lookup.
                return Path.Combine(GetSystemConfigurationTemplatesDirectory(), CacheDirectoryName);
            }
        }

        //retrieves the path to the system configuration templates directory
        public static string GetSystemConfigurationTemplatesDirectory()
        {
            //obtain the system configuration templates directory
            IConfigurationService config_service = (IConfigurationService)(
                new ServiceFactoryClass()).GetService("config");
            // Reads the "directory" value of the HostAutomation/SystemConfigurationTemplates
            // config node each time it is called; nothing here caches the result.
            return config_service.GetConfig(SystemConfigurationQuery).GetValue("directory");
        }

        //returns a list of system configuration template names
        public static List<string> GetSystemConfigurationTemplateNames()
        {
            string sc_dir = SystemConfigurationTemplates.
                GetSystemConfigurationTemplatesDirectory();
            // Directory.GetFiles with a three-character extension pattern also matches longer
            // extensions such as ".sycx", so the exact extension check below is what keeps only
            // real packages.
            string[] file_paths = Directory.GetFiles(sc_dir, String.Format("*{0}",
                SystemConfigurationTemplates.PackageExtension));
            List<string> names = new List<string>();

            foreach (string file_path in file_paths)
            {
                string extension = Path.GetExtension(file_path);

                if (SystemConfigurationTemplates.PackageExtension == extension)
                {
                    // Names are returned without the extension, which is the form the other
                    // methods here expect as templateName.
                    names.Add(Path.GetFileNameWithoutExtension(file_path));
                }
            }

            return names;
        }

        //retrieve the preview information for a system configuration template
        public static SystemConfigurationTemplatePreviewInformation PeekAtSystemConfigurationTemplate(
            string templateName)
        {
            //copy the template to the cache if the cache copy is out of date or 
            //if it doesn't exist
            UpdateCache(templateName);

            //create the directory where the template lives
            string template_directory = Path.Combine(CacheDirectory, templateName);

            //figure out the path where the actual xml file lives
            string file_path = Path.Combine(template_directory, TemplateName);

            //retrieve and return the template information
            return new SystemConfigurationTemplatePreviewInformation(file_path);
        }

        //unpacks a system configuration and returns an object representing it
        public static SystemConfiguration ExtractConfigurationToFolder(string templateName,
            string folderPath)
        {
            // The configuration always lands in a "systemconfiguration" subfolder of the given
            // folder, the same place TestPlan.LoadTestPlan reads it from.
            folderPath = Path.Combine(folderPath, SubdirectoryName);

            //create the cache directory path
            string cache_path = Path.Combine(CacheDirectory, templateName);

            //check to see if it already exists and whether its out of date
            if (CacheIsUpToDate(templateName))
            {
                //clone the directory without making another trip to the parent
                //share, which is guaranteed to be slow.
                CopyDirectory(cache_path, folderPath);
            }
            else
            {
                //if the cache doesn't already exist, or it is out of date, extract the
                //relevant files to the target folder
                string package_path = Path.Combine(
                    SystemConfigurationTemplates.GetSystemConfigurationTemplatesDirectory(),
                    String.Format("{0}{1}", templateName, PackageExtension));
                // The slow path unpacks straight into the target and does not refresh the cache;
                // the cache is only rebuilt by UpdateCache.
                Packager.ExtractFiles(package_path, folderPath);
            }

            //allocate a new object that represents the system configuration
            SystemConfiguration system_configuration = new SystemConfiguration();

            //try loading it out of the directory
            try
            {
                //ask it to load itself
                system_configuration.Load(Path.Combine(folderPath, TemplateName),
                    Path.Combine(folderPath, ExecutableName));
            }
            catch (ArgumentException)
            {
                //bad caching... delete the target stuff and read it off the share
                Directory.Delete(folderPath, true);
                // Both copies are removed so UpdateCache sees no cache directory and has to
                // extract afresh from the package; the slow path may have left no cache.
                if (Directory.Exists(cache_path))
                    Directory.Delete(cache_path, true);

                //recache
                UpdateCache(templateName);

                // If the second Load also throws, the exception is not caught here and goes to the
                // caller.
                CopyDirectory(cache_path, folderPath);

                //try loading it out of the directory
                system_configuration.Load(Path.Combine(folderPath, TemplateName),
                    Path.Combine(folderPath, ExecutableName));
            }

            return system_configuration;
        }

        //checks whether or not the cache directory is up to date
        private static bool CacheIsUpToDate(string template_name)
        {
            //get the last write time of the packaged file
            string package_file_path = Path.Combine(GetSystemConfigurationTemplatesDirectory(),
                String.Format("{0}{1}", template_name, PackageExtension));
            string cache_dir = Path.Combine(CacheDirectory, template_name);
            bool is_up_to_date = false;
            // Freshness is judged by last write times in UTC, which reading does not move.
            DateTime package_date_time = File.GetLastWriteTimeUtc(package_file_path);

            //check if the cache directory exists
            if (Directory.Exists(cache_dir))
            {
                //retrieve the last write time of the cache directory
                DateTime cache_date_time = Directory.GetLastWriteTimeUtc(cache_dir);

                _Logger.QuickLog(
                    String.Format("Compare package time {0} to cache time {1}",
                    package_date_time, cache_date_time));

                //check if the cache directory is up to date, if it is, proceed
                if (cache_date_time.CompareTo(package_date_time) >= 0)
                {
                    _Logger.QuickLog(
                        String.Format("Result was {0}. It's up to date",
                        cache_date_time.CompareTo(package_date_time)));
                    is_up_to_date = true;
                }
            }

            // With no cache directory the result is always false, so the caller takes the slow
            // path and unpacks from the package.
            return is_up_to_date;
        }

        //copies a template from the template directory to the cache directory
        private static void UpdateCache(string template_name)
        {
            //check if the cache directory even exists
            if (Directory.Exists(CacheDirectory) == false)
            {
                //create the cache directory
                Directory.CreateDirectory(CacheDirectory);
            }

            //get the list of directories in the cache directory, and strip them down so that
            //only the names remain
            IEnumerable<string> directories = Directory.GetDirectories(CacheDirectory);
            // Keeps only the last slash-separated segment of each path, so the names can be
            // matched against template_name.
            directories = directories.Select(x => x.Split('/').Last());

            // Starts as true and is cleared only when the cache is missing or older than the
            // package.
            bool cache_is_up_to_date = true;

            //get the path of the packaged file
            string package_file_path = Path.Combine(GetSystemConfigurationTemplatesDirectory(),
                String.Format("{0}{1}", template_name, PackageExtension));
            string cache_dir = Path.Combine(CacheDirectory, template_name);

            //check whether a directory with the desired template has already been made
            if (directories.Contains(template_name))
            {
                DateTime package_date_time = File.GetLastWriteTimeUtc(package_file_path);
                DateTime cache_date_time = Directory.GetLastWriteTimeUtc(cache_dir);

                _Logger.QuickLog(
                    String.Format("UpdateCache: Compare package time {0} to cache time {1}",
                    package_date_time, cache_date_time));

                //check whether the cache has already been made, and check whether the cached
                //version matches the version on disk
                if (cache_date_time.CompareTo(package_date_time) < 0)
                {
                    // The stale directory is removed but not recreated here; the extraction below
                    // is expected to write into cache_dir.
                    cache_is_up_to_date = false;

                    //delete the old version first
                    Directory.Delete(cache_dir, true);
                }
            }
            else
            {
                cache_is_up_to_date = false;

                //make the directory if it doesn't exist yet
                Directory.CreateDirectory(cache_dir);
            }

            //if the cache is not up to date, extract the files
            if (cache_is_up_to_date == false)
            {
                _Logger.QuickLog("Updating cache");

                //extract the files
                Packager.ExtractFiles(package_file_path, cache_dir);
            }
        }

        //copys a directory and everything under it
        public static void CopyDirectory(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
            DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

            CopyAll(diSource, diTarget);
        }

        //recursively copies all directories under a parent directory into a cloned structure
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            //if the target doesn't exist, create it
            if (Directory.Exists(target.FullName) == false)
            {
                Directory.CreateDirectory(target.FullName);
            }

            //iterate over all the source files and copy each of them to the target
            //directory
            foreach (FileInfo fi in source.GetFiles())
            {
                // Existing files with the same name in the target are overwritten.
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            //iterate over all the subdirectories, and call this function on them to
            //recursively descend through the file structure
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory does nothing harmful if the folder already exists, so copying
                // onto an existing tree merges the two.
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }
    }
}
