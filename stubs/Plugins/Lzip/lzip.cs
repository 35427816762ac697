// Replacement for the native zip unpacker plugin: zip archives through SharpCompress, buffers
// through System.IO.Compression (zlib, gzip or raw deflate).
using System.IO;
using System.IO.Compression;
using SharpCompress.Archives;
using SharpCompress.Common;

public static class lzip
{
    private static IArchive Open(string zipPath, byte[] archiveBuffer)
    {
        return archiveBuffer != null ? ArchiveFactory.Open(new MemoryStream(archiveBuffer)) : ArchiveFactory.Open(zipPath);
    }

    /// <summary>
    /// Unpacked size of all files of the archive. outDir is where it is meant to go; the size does
    /// not depend on it.
    /// </summary>
    public static long getFileInfo(string zipPath, string outDir, byte[] archiveBuffer)
    {
        long total = 0;
        using (IArchive archive = Open(zipPath, archiveBuffer))
        {
            foreach (IArchiveEntry entry in archive.Entries)
            {
                total += entry.IsDirectory ? 0 : entry.Size;
            }
        }
        return total;
    }

    public static int getTotalFiles(string zipPath, byte[] archiveBuffer)
    {
        int count = 0;
        using (IArchive archive = Open(zipPath, archiveBuffer))
        {
            foreach (IArchiveEntry entry in archive.Entries)
            {
                count += entry.IsDirectory ? 0 : 1;
            }
        }
        return count;
    }

    /// <summary>
    /// Unpacks the archive into outDir with its folders; progress[0] counts the files and
    /// byteProgress[0] the bytes written. Returns 1 on success.
    /// </summary>
    public static int decompress_File(string zipPath, string outDir, int[] progress, byte[] archiveBuffer, int[] byteProgress)
    {
        Directory.CreateDirectory(outDir);
        ExtractionOptions options = new ExtractionOptions { ExtractFullPath = true, Overwrite = true };
        using (IArchive archive = Open(zipPath, archiveBuffer))
        {
            foreach (IArchiveEntry entry in archive.Entries)
            {
                if (entry.IsDirectory)
                {
                    continue;
                }
                entry.WriteToDirectory(outDir, options);
                if (progress != null)
                {
                    progress[0]++;
                }
                if (byteProgress != null)
                {
                    byteProgress[0] += (int)entry.Size;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Inflates a zlib, gzip or raw deflate buffer; null when it is none of them.
    /// </summary>
    public static byte[] decompressBuffer(byte[] source)
    {
        if (source == null || source.Length < 2)
        {
            return null;
        }
        try
        {
            MemoryStream input = new MemoryStream(source);
            Stream inflater;
            if (source[0] == 0x1f && source[1] == 0x8b)
            {
                inflater = new GZipStream(input, CompressionMode.Decompress);
            }
            else
            {
                // A zlib stream is a two-byte header before raw deflate data.
                if ((source[0] & 0x0f) == 8 && ((source[0] << 8) | source[1]) % 31 == 0)
                {
                    input.Position = 2;
                }
                inflater = new DeflateStream(input, CompressionMode.Decompress);
            }
            using (inflater)
            using (MemoryStream output = new MemoryStream())
            {
                inflater.CopyTo(output);
                return output.ToArray();
            }
        }
        catch (InvalidDataException)
        {
            return null;
        }
    }
}
