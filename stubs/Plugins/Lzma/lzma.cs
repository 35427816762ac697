// Replacement for the native LZMA (7z) unpacker plugin: reads 7z archives with SharpCompress.
using System.Collections.Generic;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;

public static class lzma
{
    /// <summary>
    /// Files (not folders) counted by the last get7zInfo.
    /// </summary>
    public static int trueTotalFiles;

    /// <summary>
    /// Compression settings as the caller last set them (level, dictionary size, lc, lp, pb, fast
    /// bytes, threads); this replacement only unpacks, so they are kept and not used.
    /// </summary>
    public static int[] m_props = new int[7];

    public static void setProps(int level, int dictSize, int lc, int lp, int pb, int fb, int threads)
    {
        m_props = new int[] { level, dictSize, lc, lp, pb, fb, threads };
    }

    private static IArchive Open(string filePath, byte[] archiveBuffer)
    {
        return archiveBuffer != null ? ArchiveFactory.Open(new MemoryStream(archiveBuffer)) : ArchiveFactory.Open(filePath);
    }

    /// <summary>
    /// Unpacked size of all files of the archive; fills the names and sizes when given.
    /// </summary>
    public static long get7zInfo(string filePath, List<string> fileNames, List<long> fileSizes)
    {
        long total = 0;
        trueTotalFiles = 0;
        using (IArchive archive = Open(filePath, null))
        {
            foreach (IArchiveEntry entry in archive.Entries)
            {
                if (entry.IsDirectory)
                {
                    continue;
                }
                trueTotalFiles++;
                total += entry.Size;
                if (fileNames != null)
                {
                    fileNames.Add(entry.Key);
                }
                if (fileSizes != null)
                {
                    fileSizes.Add(entry.Size);
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Unpacked size of one entry, or of all files when entryName is null.
    /// </summary>
    public static long get7zSize(string filePath, string entryName, List<string> fileNames, List<long> fileSizes)
    {
        long total = get7zInfo(filePath, fileNames, fileSizes);
        if (entryName == null)
        {
            return total;
        }
        using (IArchive archive = Open(filePath, null))
        {
            foreach (IArchiveEntry entry in archive.Entries)
            {
                if (entry.Key == entryName)
                {
                    return entry.Size;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Unpacks the archive (or only entryName) into outDir; progress[0] counts the files written.
    /// Returns 1 on success; a missing archive throws.
    /// </summary>
    public static int doDecompress7zip(string filePath, string outDir, int[] progress, bool largeFiles, bool fullPaths, string entryName, byte[] archiveBuffer)
    {
        Directory.CreateDirectory(outDir);
        ExtractionOptions options = new ExtractionOptions { ExtractFullPath = fullPaths, Overwrite = true };
        using (IArchive archive = Open(filePath, archiveBuffer))
        using (IReader reader = archive.ExtractAllEntries())
        {
            while (reader.MoveToNextEntry())
            {
                if (reader.Entry.IsDirectory || (entryName != null && reader.Entry.Key != entryName))
                {
                    continue;
                }
                reader.WriteEntryToDirectory(outDir, options);
                if (progress != null)
                {
                    progress[0]++;
                }
            }
        }
        return 1;
    }
}
