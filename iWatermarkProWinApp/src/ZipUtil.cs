using System;
using System.IO;
using System.IO.Compression;


///all following zip functions are only for MetroTheme folder zip and unzip on Windows
namespace iWatermarkProWinApp
{
    /// <summary>
    /// Every exception is caught and dropped, so callers get no sign of failure and must check the
    /// file system themselves.
    /// </summary>
    public static class ZipUtil
    {
        public static void Zip(string zipFileName, string zipSource)
        {
            try
            {
                // CreateFromDirectory takes the source folder first and the archive path second.
                ZipFile.CreateFromDirectory(zipSource, zipFileName);
            }
            catch (Exception ex)
            {
            }

        }

        public static void Extract(string zipFileName, string destinationPath)
        {
            try
            {
                using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zipFileName))
                {
                    var directoryPath = System.IO.Directory.CreateDirectory(destinationPath).FullName;//be careful  about the symbolic link vulnerability , ie. removing '/tmp', to avoid overwriting system files                
                    // Adds a trailing separator so the prefix check below cannot match a sibling
                    // folder; for example, C:\theme must not match C:\themes\x.
                    if (!directoryPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        directoryPath += Path.DirectorySeparatorChar;
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // GetFullPath resolves any ".." inside the entry name before the prefix
                        // check, so the check compares the real target path.
                        string completeFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(directoryPath, entry.FullName));

                        // Entries that would land outside the destination stop the extraction.
                        // Entries extracted before this point stay on disk.
                        if (!completeFileName.StartsWith(directoryPath, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Trying to extract file outside of destination directory. See this link for more info: https://snyk.io/research/zip-slip-vulnerability");
                            
                        }

                        // An empty Name means the entry ends in a separator, so it is treated as a
                        // folder.
                        if (entry.Name == "")
                        {// is a directory
                            Directory.CreateDirectory(Path.GetDirectoryName(completeFileName));
                        }
                        else
                        {
                            // Overwrites existing files. Its parent folder is made here, since an
                            // archive need not hold an entry for each folder.
                            Directory.CreateDirectory(Path.GetDirectoryName(completeFileName));
                            entry.ExtractToFile(completeFileName, true);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
    }
}
