/*
 * Compares the file list in a local versions.inf with the list a client reports, and packs the
 * local files the client lacks into an in-memory zip. Both lists use lines of semicolon-separated
 * fields, and only the second field, the relative path, is compared. Any error or missing file
 * yields false or null rather than an exception.
 */
using System.IO.Compression;

namespace Service.Utils.Updater
{
    public static class Updater
    {
        public static bool UpdateCheck(string baseUrl, List<string> versions)
        {
            try
            {
                string versionFilePath = Path.Combine(baseUrl, "versions.inf");
                if (!File.Exists(versionFilePath))
                    return false;

                string[] lines = File.ReadAllLines(versionFilePath);
                var localFiles = ParseVersionLines(lines);
                var requestedFiles = ParseVersionLines(versions);

                // A path present on both sides counts as up to date even if its other fields
                // differ, because only paths are compared.
                var updatedFiles = localFiles.Keys.Except(requestedFiles.Keys);
                return updatedFiles.Any();
            }
            catch
            {
                return false;
            }
        }

        public static Stream? Update(string baseUrl, List<string> versions)
        {
            try
            {
                string versionFilePath = Path.Combine(baseUrl, "versions.inf");
                if (!File.Exists(versionFilePath))
                    return null;

                string[] lines = File.ReadAllLines(versionFilePath);
                var localFiles = ParseVersionLines(lines);
                var requestedFiles = ParseVersionLines(versions);

                var filesToUpdate = localFiles.Keys.Except(requestedFiles.Keys).ToList();
                if (!filesToUpdate.Any())
                    return null;

                var resolvedPaths = filesToUpdate
                    .Select(key => Path.Combine(baseUrl, localFiles[key]))
                    .Where(File.Exists)
                    .ToList();

                // Returns null rather than an archive that would contain only versions.inf.
                if (!resolvedPaths.Any())
                    return null;

                // versions.inf is added so the client can store the new list after applying the
                // update.
                resolvedPaths.Add(versionFilePath);

                var memoryStream = new MemoryStream();
                // leaveOpen keeps the memory stream usable after the archive is disposed, which
                // writes out the zip's central directory.
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, leaveOpen: true))
                {
                    foreach (var file in resolvedPaths)
                    {
                        // Entries are flattened to their file names under an Update folder, so two
                        // paths with the same file name produce duplicate entries.
                        string entryName = Path.Combine("Update", Path.GetFileName(file));
                        var entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
                        using var entryStream = entry.Open();
                        using var fileStream = File.OpenRead(file);
                        fileStream.CopyTo(entryStream);
                    }
                }

                memoryStream.Position = 0;
                return memoryStream;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each path to itself. For example, "1.2;bin/app.dll" gives the key "bin/app.dll",
        /// and lines with fewer than two non-empty fields are ignored.
        /// </summary>
        private static Dictionary<string, string> ParseVersionLines(IEnumerable<string> lines)
        {
            var result = new Dictionary<string, string>();
            foreach (var line in lines)
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;

                string[] parts = line.Split(';', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                    continue;

                string path = parts[1].Trim();
                result[path] = path;
            }
            return result;
        }
    }
}
