// Stand-in for the suite's compressed storage: stress packages and templates are zip files.
using System.IO;
using System.IO.Compression;

namespace DORVODOR.CompressedStorage
{
    public static class Packager
    {
        public static void ExtractFiles(string packagePath, string folder)
        {
            using (ZipArchive archive = ZipFile.OpenRead(packagePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName.Replace('\\', '/'));
                    if (target.EndsWith("/"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
