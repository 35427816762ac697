/*
 * Builds and manages the app's local storage paths and offers helpers for reading, writing,
 * moving, hashing and parsing files. Every Local* directory comes from GetLocalPath, which joins a
 * storage root, _AppRootPath and a subfolder through CombinePath. InitDir changes _AppRootPath and
 * creates the folders, so _isSDCard must be set before it runs and paths should be read only after
 * it. The same file also holds FloatCompress, which maps floats onto byte or ushort steps, and
 * gConfigVar, a static holder for session values.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Resource;
using UnityEngine;

public static class FileUtils
{
	/// <summary>
	/// Picks the storage root in GetLocalPath: the platform SD card when true,
	/// Application.persistentDataPath otherwise; InitDir also reads it to decide whether
	/// _AppRootPath is kept.
	/// </summary>
	public static bool _isSDCard;
	/// <summary>
	/// Subfolder placed between the storage root and every local directory; InitDir may replace it
	/// with the package name or clear it.
	/// </summary>
	public static string _AppRootPath = "welrevio_xracing";
	static string _LocalCacheDir = "cache";
	static string _LocalDownloadDir = "download";
	static string _DataDir = "data";
	private static string _LogDir = "log";
	private static string _LogErrorDir = "logerror";

	public static string _ConfigDir = "config";
	public static string _PicturesDir = "picture";
	public static string _UIDir = "ui";
	public static string _xracingDir = "xracing";
	public static string _CarDataDir = "cardata";
	public static string _SoundDir = "sound";
	private static string _DBDir = "dbsave";
	private static string _ResourceDir = "Assets/Resources";

	public static readonly string DirectorySeparatorString = "/";
	public static readonly string ReverseDirectorySeparatorString = "\\";
	public static readonly string DoubleDirectorySeparatorString = "//";

	static public void InitDir()
	{
		// 优先使用包名作为目录.
		string platformPackageName = string.Empty;
		// A non-empty package name takes the place of the default root folder name.
		platformPackageName = Singleton<PlatformManager>.Instance.platform.GetPackageName();
		if (!string.IsNullOrEmpty(platformPackageName))
			_AppRootPath = platformPackageName;

		// Without SD card storage the app folder level is dropped, so local paths sit directly
		// under persistentDataPath.
		if (!_isSDCard)
			_AppRootPath = string.Empty;

		// Each directory is created only if missing, so calling InitDir again is harmless;
		// LocalDir comes first so the root exists before its subfolders.
		CreateDirIfNotExist(LocalDir);
		CreateDirIfNotExist(LocalCacheDir);
		CreateDirIfNotExist(LocalDownloadDir);
		CreateDirIfNotExist(LocalDataDir);
		CreateDirIfNotExist(LocalLogDir);
		CreateDirIfNotExist(LocalLogErrorDir);
		CreateDirIfNotExist(LocalConfigDir);
		CreateDirIfNotExist(LocalPicturesDir);
		CreateDirIfNotExist(LocalCarDataDir);
		CreateDirIfNotExist(LocalDBDir);
	}
	public static void PrintCurrentPlatformDataPaths()
	{
		string log = "LocalPath = " + LocalDir + "\n" +
			"LocalDownloadDir = " + LocalDownloadDir + "\n" +
			"LocalCacheDir = " + LocalCacheDir + "\n" +
			"LocalDataDir = " + LocalDataDir + "\n" +
			"LocalLogDir = " + LocalLogDir + "\n" +
			"LocalLogErrorDir = " + LocalLogErrorDir + "\n" +
			"LocalObbDir = " + LocalConfigDir + "\n" +
			"LocalDBDir = " + LocalDBDir + "\n" +
			"LocalResourceDir = " + LocalResourceDir + "\n" +

			"GetStreamingAssetsRoot = " + ResourceManager.GetStreamingAssetsRoot() + "\n" +
			"GetAssetBundleRootDirectory = " + ResourceManager.GetAssetBundleRootDirectory() + "\n" +

			"Application.dataPath = " + Application.dataPath + "\n"
			 + "Application.streamingAssetsPath = " + Application.streamingAssetsPath + "\n"
			 + "Application.persistentDataPath = " + Application.persistentDataPath + "\n"
			 + "Application.temporaryCachePath = " + Application.temporaryCachePath + "\n";

		CAppLogPrint.InfoFormat(log);
	}

	/// <summary>
	/// LocalDataDir already ends with "/", so name is appended with no separator added.
	/// </summary>
	public static string GetLocalDataPath(string name)
	{
		string path = string.Format("{0}{1}", LocalDataDir, name);
		return path;
	}
    // for Directory

	public static string LocalDir
	{
		// With an empty subfolder the joined path ends in a run of slashes, and TrimPath's single
		// pass may leave two of them.
		get
		{
			return GetLocalPath(string.Empty);
		}
	}
	// 下载目录
	public static string LocalDownloadDir
	{
		get
		{
			return GetLocalPath(_LocalDownloadDir);
		}
	}
	public static string LocalCacheDir
	{
		get
		{
			return GetLocalPath(_LocalCacheDir);
		}
	}
	public static string LocalDataDir
	{
		get
		{
			return GetLocalPath(_DataDir);
		}
	}
	public static string LocalLogDir
	{
		get
		{
			return GetLocalPath(_LogDir);
		}
	}
	public static string LocalLogErrorDir
	{
		get
		{
			return GetLocalPath(_LogErrorDir);
		}
	}
	/// <summary>
	/// 配置表目录
	/// </summary>
	public static string LocalConfigDir
	{
		get
		{
			// LocalDataDir ends with "/", then the platform folder and the config folder are each
			// followed by "/", so the result ends in a separator.
			return LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + DirectorySeparatorString + _ConfigDir + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// 图片目录
	/// </summary>
	public static string LocalPicturesDir
	{
		get
		{
			return LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + DirectorySeparatorString + _PicturesDir + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// UI目录
	/// </summary>
	public static string LocalUIDir
	{
		get
		{
			return LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + DirectorySeparatorString + _UIDir + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// 场景主目录
	/// </summary>
	public static string LocalxracingDir
	{
		get
		{
			return LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + DirectorySeparatorString + _xracingDir + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// 车辆数据主目录
	/// </summary>
	public static string LocalCarDataDir
	{
		get
		{
			return LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + DirectorySeparatorString + _CarDataDir + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// 音效目录
	/// </summary>
	public static string LocalSoundDir
	{
		get
		{
			// Builds on LocalPlatformDir, which already ends with "/".
			return LocalPlatformDir + _SoundDir + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// 每平台主目录
	/// </summary>
	public static string LocalPlatformDir
	{
		get
		{
			return LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + DirectorySeparatorString;
		}
	}
	/// <summary>
	/// 数据库目录
	/// </summary>
	public static string LocalDBDir
	{
		get
		{
			return GetLocalPath(_DBDir);
		}
	}
	/// <summary>
	/// Resource资源目录(logo，StreamingAssets)
	/// </summary>
	public static string LocalResourceDir
	{
		get
		{
			// Result ends with "/", for example ".../data/Assets/Resources/".
			return CombinePath(LocalDataDir, _ResourceDir);
		}
	}
	/// <summary>
	/// 创建空文件
	/// </summary>
	public static bool CreateEmptyFile(string fullFileName)
	{
		// Returns false for an empty name or an existing file and creates nothing in those cases.
		if (string.IsNullOrEmpty(fullFileName))
		{
			return false;
		}
		else if (IsFileExist(fullFileName))
		{
			CAppLogPrint.DebugFormat("file with name:" + fullFileName + "has existed!");
			return false;
		}

		string dirName = Path.GetDirectoryName(fullFileName);
		CreateDirIfNotExist(dirName);
		// CreateNew throws if the file appears between the existence check and this call.
		FileStream fs = new FileStream(fullFileName, FileMode.CreateNew, FileAccess.ReadWrite);
		fs.Close();
		return true;
	}
	/// <summary>
	/// Creates the parent folder, then overwrites any existing file with fileData; a null fileData
	/// throws.
	/// </summary>
	public static void CreateFile(string fullFileName, byte[] fileData)
	{
		string dirName = Path.GetDirectoryName(fullFileName);
		CreateDirIfNotExist(dirName);
		using (FileStream fs = new FileStream(fullFileName, FileMode.Create))
		{
			fs.Write(fileData, 0, fileData.Length);
			fs.Flush();
			fs.Close();
		}
	}
	/// <summary>
	/// 写字符串文件
	/// </summary>
	public static bool WritingStringToFile(string content, string fullFileName, FileMode mode,
		string encoding = "UTF-8")
	{
		// Empty content returns false and leaves the file untouched; the parent folder is not
		// created here.
		if (string.IsNullOrEmpty(content) || string.IsNullOrEmpty(fullFileName))
			return false;

		// mode decides whether the text is appended or replaces the file, and WriteLine adds a
		// line break after content.
		FileStream stream = new FileStream(fullFileName, mode, FileAccess.Write);
		StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.GetEncoding(encoding));
		writer.WriteLine(content);
		writer.Close();
		stream.Close();
		return true;
	}
	public static void CreateDirIfNotExist(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}
	public static bool DeleteFile(string fullFileName)
	{
		// The platform layer does the delete, and the result is true whatever it does.
		Singleton<PlatformManager>.Instance.platform.DeleteFile(fullFileName);
		return true;
	}

	/// <summary>
	/// 移动文件
	/// </summary>
	/// <param name="fullFileName">要移动的文件</param>
	/// <param name="destFileName">目标文件</param>
	/// <param name="isCover">在目标位置已有同名文件时是否覆盖</param>
	public static bool MoveFile(string fullFileName, string destFileName, bool isCover = true)
	{
		// A missing or empty source name returns false before anything at the destination is
		// touched.
		if (!IsFileValid(fullFileName))
			return false;

		// With isCover false an existing destination makes the move fail; with true it is deleted
		// first.
		if (IsFileExist(destFileName))
		{
			if (isCover)
				File.Delete(destFileName);
			else
				return false;
		}

		string dirName = Path.GetDirectoryName(destFileName);
		CreateDirIfNotExist(dirName);
		File.Move(fullFileName, destFileName);
		return true;
	}

	/// <summary>
	/// Turns an absolute path under Application.dataPath into an "Assets"-relative one, for example
	/// "/p/Assets" and "/p/Assets/a.png" give "Assets/a.png"; any other prefix gives an empty
	/// string.
	/// </summary>
	public static string GetAssetPath(string fullFileName)
	{
		string dataPath = Application.dataPath;
		int len = dataPath.Length;
		// Substring throws when fullFileName is shorter than dataPath.
		if (dataPath.Equals(fullFileName.Substring(0, len)))
		{
			return "Assets" + fullFileName.Remove(0, len);
		}
		return string.Empty;
    }
    public static bool ClearFileContents(string fullFileName)
    {
		if (!IsFileValid(fullFileName))
			return false;

        // Truncate empties the file in place, keeping the file itself.
        FileStream stream = new FileStream(fullFileName, FileMode.Truncate, FileAccess.Write);
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(string.Empty);
        writer.Close();
        stream.Close();

        return true;
    }
	/// <summary>
	/// 不要用这种方法读取大文件的全部内容(readMaxLines默认为9223372036854775807L行)
	/// </summary>
	/// <param name="readMaxLines">控制读取最大行，特大值(特小值)则无效</param>
	public static string GetFileStringContents(string fullFileName, long readMaxLines = Int64.MaxValue)
	{
		if (!IsFileValid(fullFileName))
			return string.Empty;

		StreamReader reader = new StreamReader(fullFileName);
		string line = string.Empty;
		ArrayList lines = new ArrayList();
		// Counts read attempts, including the last one that returns null, so readMaxLines of 0 or
		// less returns an empty string.
		long curLines = 0;
		// Stops at end of file or after readMaxLines lines. A read that throws is logged and ends
		// the read with an empty result.
		while ((line != null) && (curLines < readMaxLines))
		{
			try
			{
				line = reader.ReadLine();
				if (line != null)
					lines.Add(line);
				curLines++;
			}
			catch (SystemException e)
			{
				CAppLogPrint.ExceptionFormat(e);
				lines.Clear();
				line = null;
			}
		}
		reader.Close();
		// Lines are joined with "\n", so the original line endings and any final line break are
		// not kept.
		return string.Join("\n", (string[])lines.ToArray(typeof(string)));
	}
	public static bool IsFileExist(string fullFileName)
	{
		return  File.Exists(fullFileName);
	}
	public static bool IsFileExist_All(string filePath)
	{
		if (IsFileExist(filePath))
		{
			return true;
		}
		// Falls back to the platform's own lookup when the file is not on the regular file system.
		return Singleton<PlatformManager>.Instance.platform.FileExist(filePath, false);
	}
	public static bool CopyFile(string sourceFileName, string destFileName)
	{
		if (!IsFileExist(sourceFileName))
			return false;

		// Overwrites an existing destination; only the source's existence is checked first.
		File.Copy(sourceFileName, destFileName, true);
		return true;
	}
	/// <summary>
	/// 读取路径中文件所有行到List
	/// </summary>
	/// <param name="fullFilePath">完整文件路径</param>
	/// <param name="checkLineMutex">是否检查行的互斥性</param>
	public static List<string> ReadFileLinesToList(string fullFilePath, bool checkLineMutex = false)
	{
		List<string> pathList = new List<string>();

		if (!IsFileExist(fullFilePath))
			return pathList;

		string lines = GetFileStringContents(fullFilePath);
		// Splitting on both '\r' and '\n' turns a "\r\n" ending into an empty entry, which the
		// loop below skips.
		string[] lineList = lines.SplitByChars('\r', '\n');
		if ((lineList != null) && (lineList.Length > 0))
		{
			foreach (var line in lineList)
			{
				if (string.IsNullOrEmpty(line) || (line.Length < 1))
					continue;

				// With checkLineMutex only the first copy of a repeated line is kept; Contains
				// scans the list, so cost grows with the square of the line count.
				if ((true == checkLineMutex) && pathList.Contains(line))
					continue;

				pathList.Add(line);
			}
		}
		return pathList;
	}
	public static long GetFileSize(string fullFileName)
	{
		FileInfo fileInfo = new FileInfo(fullFileName);
		return fileInfo.Length;
	}

	public static string GetFileMd5(string fullFileName)
	{
		// Returns the MD5 digest as 32 uppercase hex characters without dashes, since BitConverter
		// gives "AB-CD" pairs and the dashes are removed.
		using (var file = File.OpenRead(fullFileName))
		{
			var md5Hasher = new MD5CryptoServiceProvider();
			file.Seek(0, 0);
			return BitConverter.ToString(md5Hasher.ComputeHash(file)).Replace("-", string.Empty);
		}
	}
    public static string HashString(string text)
    {
        // Returns the hash as decimal text, for example a hash of 42 gives "42".
        uint hash = JSHash(text);
        return Convert.ToString(hash);
    }
    /// <summary>
    /// Mixes each character into the hash with shifts and XOR; the uint arithmetic wraps on
    /// overflow.
    /// </summary>
    public static uint JSHash(string text)
    {
        uint hash = 1315423911;
        for (int i = 0; i < text.Length; i++)
        {
            hash ^= ((hash << 5) + text[i] + (hash >> 2));
        }
        // Clearing the top bit keeps the result within 0 to 2147483647, so it also fits a
        // non-negative int.
        return hash & 0x7FFFFFFF;
    }

	public static string[] GetDeepFileNamesAtPath(string rootPath)
	{
		return Directory.GetFiles(rootPath, "*", SearchOption.AllDirectories);
	}
    public static string[] GetDeepFileNamesAtPath(string rootPath, string houzhui)
    {
        return Directory.GetFiles(rootPath, houzhui, SearchOption.AllDirectories);
    }
    public static string[] GetAssetDeepDirectories(string path)
    {
        string[] directories = Directory.GetDirectories(Application.dataPath + DirectorySeparatorString + path, "*", SearchOption.AllDirectories);
        return directories;
    }

	public static byte[] ReadFileToBytes(string fullFileName)
	{
		FileStream fs = null;
		try
		{
			fs = new FileStream(fullFileName, FileMode.Open);
			// Chunk size of 256 * 1000 = 256000 bytes; a 600000-byte file is read as 256000,
			// 256000 and 88000.
			int bufferLength = 0x100 * 0x3E8;
			long fsLength = fs.Length;
			byte[] fileBuffer = new byte[fsLength];

			int i = 0;
			while (fsLength > 0)
			{
				int length = bufferLength;
				if ((fsLength < bufferLength) && (fsLength > 0))
					length = (int)fsLength;
				// Chunk i is written at offset i * bufferLength, so chunks follow each other in
				// the buffer.
				fs.Read(fileBuffer, i * bufferLength, length);
				i++;
				fsLength -= length;
			}
			fs.Close();
			return fileBuffer;
		}
		catch (Exception e)
		{
			CAppLogPrint.ExceptionFormat(e);
		}
		finally
		{
			if (fs != null)
			{
				fs.Dispose();
			}
		}
		// Reached only after an exception, so null means the file could not be read.
		return null;
	}

	#region private method
	private static bool IsFileValid(string fullFileName)
	{
		if(string.IsNullOrEmpty(fullFileName))
			return false;
		if(!IsFileExist(fullFileName))
			return false;
		return true;
	}

    private static string GetLocalPath(string path)
    {
        string root = string.Empty;
        if (_isSDCard)
        {
            root = Singleton<PlatformManager>.Instance.platform.SDCard();
        }
		else
		{
			root = Application.persistentDataPath;
		}

		// An empty SD card path falls back to persistentDataPath.
		if (root.Length == 0)
		{
			root = Application.persistentDataPath;
		}
        // Example: root "/r", app root "pkg", path "cache" gives "/r/pkg/cache/".
        return CombinePath(root, _AppRootPath, path);
    }
	#endregion

	/// <summary>
	/// 合并路径和文件名
	/// </summary>
	public static string CombinePathAndFile(string path, string fileName)
	{
		if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(fileName))
			return string.Empty;

        var allName = new System.Text.StringBuilder();
		// TrimPath afterwards collapses the doubled slash when path already ends with "/".
		allName.Append(string.Format("{0}{1}{2}", path, DirectorySeparatorString, fileName));
		return TrimPath(allName.ToString());
	}		
	public static string FormatPath(string path)
	{
		// Double backslashes are handled first so "a\\\\b" becomes "a/b" instead of "a//b".
		path = path.Replace("\\\\", DirectorySeparatorString);
		return path.Replace("\\", DirectorySeparatorString);
	}
    /// <summary>
    /// 合并多个路径片段
    /// </summary>
    public static string CombinePath(params string[] paths)
	{
		// Each piece is followed by "/" and TrimPath then merges doubled slashes, so "a/" and "b"
		// give "a/b/"; the result always ends with "/".
		if ((paths == null) || (paths.Length == 0))
			return string.Empty;

        var allName = new System.Text.StringBuilder();
        foreach (var item in paths)
		{
			allName.Append(string.Format("{0}{1}", item, DirectorySeparatorString));
		}
		return TrimPath(allName.ToString());
	} 
	public static string TrimPath(string path)
	{
		string newPath = path.Trim();// 去掉两侧空格
		newPath = newPath.Replace(FileUtils.ReverseDirectorySeparatorString, FileUtils.DirectorySeparatorString);
		// Runs one pass, so "///" becomes "//" and not "/"; leading and trailing spaces are
		// removed first.
		newPath = newPath.Replace(FileUtils.DoubleDirectorySeparatorString, FileUtils.DirectorySeparatorString);
		return newPath;
	}
	public static string GetStringByFile(string fileName)
	{
		byte[] buffer = ReadFileToBytes(fileName);
		return GetStringByBuffer(buffer);
	}

	public static string GetStringByBuffer(byte[] buffer)
	{
		if (buffer == null)
			return string.Empty;

		return System.Text.Encoding.UTF8.GetString(buffer);
	}

	public static bool GetFileMD5(string str, ref string file, ref string md5, ref long length, ref string path)
	{
		if (string.IsNullOrEmpty(str))
			return false;

		// Expects "file|md5|length|path"; fields after the fourth are ignored and fewer than four
		// return false.
		string[] value = str.Split('|');
		if (value.Length < 4)
			return false;
		file = value[0].Trim();
		md5 = value[1].Trim();
		// long.Parse throws when the length field is not a number.
		length = long.Parse(value[2].Trim());
		path = value[3].Trim();
		return true;
	}

	/// <summary>
	/// An existing file is deleted when deleteOldFile is true and its folder is left as is. When the file is missing, its
	/// parent folder, up to the last "/", is created instead.
	/// </summary>
	public static void CheckFile(string filePath, bool deleteOldFile)
	{
		if (FileUtils.IsFileExist(filePath))
		{
			if (deleteOldFile)
				FileUtils.DeleteFile(filePath);
		}
		else
		{
			// Only "/" is looked for, so a path using backslashes gets no folder created.
			int lastPos = filePath.LastIndexOf("/");
			if (lastPos != -1)
			{
				string dir = filePath.Substring(0, lastPos);
				FileUtils.CreateDirIfNotExist(dir);
			}
		}
	}
	public static bool WritingBytesToFile(byte[] content, string fullFileName, FileMode mode,
		string encoding = "UTF-8")
	{
		// Empty content or name returns false; the parent folder is not created, and encoding is
		// not used when writing raw bytes.
		if (Utils.IsArrayNullOrEmpty<byte>(content) || string.IsNullOrEmpty(fullFileName))
			return false;

		FileStream stream = new FileStream(fullFileName, mode, FileAccess.Write);
		stream.Write(content, 0, content.Length);
		stream.Close();

		return true;
	}
    public static string ReplaceFileExtension(string filePath, string ext)
    {
        // "a/b.txt" with "png" gives "a/b.png"; without a dot the extension is appended; a dot in
        // a folder name with none in the file name cuts there, so "d.v1/f" gives "d.png".
        int lastPos = filePath.LastIndexOf(".");
        string pathWithoutExtension = lastPos != -1 ? filePath.Substring(0, lastPos) : filePath;
        return pathWithoutExtension + "." + ext;
    }

    public static string SplitFileInfo(string filePath, out string ext)
    {
        int lastPos = filePath.LastIndexOf(".");
        ext = string.Empty;
        if (lastPos != -1)
        {
            // "a/b.tar.gz" gives ext "gz" and returns "a/b.tar".
            ext = filePath.Substring(lastPos + 1);
            return filePath.Substring(0, lastPos);
        }
        return filePath;
    }

	public static void SaveBytes(string path, string filename, byte[] bytes)
	{
        if (bytes == null)
        {
            return;
        }

        CAppLogPrint.InfoFormat("SaveBytes------------ {0}", path + filename);

		// path and filename are joined by plain concatenation, so path must end with a separator;
		// CreateDirectory does nothing if the folder exists.
		Directory.CreateDirectory(path);
		FileInfo file = new FileInfo(path + filename);
		if (true == file.Exists)
		{
			file.Delete();
		}

		FileStream fs = file.Create();
		fs.Write(bytes, 0, bytes.Length);
		fs.Close();
		fs.Dispose();
	}

    /// <summary>
    /// Unpacks a compressed bundle of files: the whole buffer is decompressed, then each record
    /// holds a 4-byte name length, the UTF-8 name, a 4-byte content length and content that is
    /// itself decompressed.
    /// </summary>
    public static Dictionary<string, byte[]> ParseBytes(byte[] src)
    {
        Dictionary<string, byte[]> fileList = new Dictionary<string, byte[]>();
        byte[] message;
        string fileName = string.Empty;
        // A null result from decompression returns an empty dictionary.
        src = lzip.decompressBuffer(src);
        if (null == src)
        {
            return fileList;
        }
        using (MemoryStream ms = new MemoryStream(src))
        {
            while (ms.Position < ms.Length)
            {
                message = new byte[4];
                ms.Read(message, 0, message.Length);
                // The length uses BitConverter's machine byte order; a name length over 100 stops
                // parsing and returns the files read so far.
                int length = System.BitConverter.ToInt32(message, 0);

                // 判断不正常的长度
                if (length > 100)
                {
                    CAppLogPrint.ErrorFormat("{0}--->{1}", ms.Position, length);
                    return fileList;
                }
                message = new byte[length];

                ms.Read(message, 0, message.Length);
                //取文件名
                fileName = System.Text.Encoding.UTF8.GetString(message); 
                //取文件大小
                message = new byte[4];
                ms.Read(message, 0, message.Length);
                length = System.BitConverter.ToInt32(message, 0);
                //取内容
                message = new byte[length];
                ms.Read(message, 0, message.Length);
                
                // Each entry's content is decompressed on its own, apart from the outer buffer.
                message = lzip.decompressBuffer(message);

                // Add throws if two records share a file name.
                fileList.Add(fileName, message);
                CAppLogPrint.InfoFormat("xx-------------->ParseBytes : {0}", fileName);
            }
        }
        return fileList;
    }
}

/// <summary>
/// Quantizes floats in a set range to byte or ushort steps and back; one of the Init methods must
/// run first, min and max must differ, and values outside the range are not clamped before the
/// cast.
/// </summary>
public class FloatCompress
{
	private float m_fMinValue;//最小值
	private float m_fMaxValue;//最大值
	private float m_fPrecision;//精度值
	private float m_fPrecisionRev;//精度倒数值
	
	public FloatCompress()
	{
	}
	
	public void InitToByte(float fMinValue, float fMaxValue)
	{
		// 2^8 - 1 = 255 steps: with min -1 and max 1 the precision is 2/255, about 0.00784.
		float fUnit=(float)(1.0/(Mathf.Pow(2,8)-1));
		m_fMinValue = fMinValue;
		m_fMaxValue = fMaxValue;
		m_fPrecision = (fMaxValue-fMinValue)*fUnit;
		m_fPrecisionRev = 1.0f/m_fPrecision;
	}
	public void InitToUShort(float fMinValue, float fMaxValue)
	{
		float fUnit=(float)(1.0/(Mathf.Pow(2,16)-1));
		m_fMinValue = fMinValue;
		m_fMaxValue = fMaxValue;
		m_fPrecision = (fMaxValue-fMinValue)*fUnit;
		m_fPrecisionRev = 1.0f/m_fPrecision;
	}
	
	public float GetMinValue()
	{
		return m_fMinValue;
	}
	public float GetMaxValue()
	{
		return m_fMaxValue;
	}
	public float GetPrecision()
	{
		return m_fPrecision;
	}
	
	public float CalcValue(byte Data)
	{
		// Inverse of CalcData: step 128 with min -1 and max 1 gives about 0.0039.
		return Data*m_fPrecision+m_fMinValue;
	}
	public byte CalcData(float fValue)
	{
		
		// Adding 0.5 before the cast rounds to the nearest step: 0.0 with min -1 and max 1 gives 1
		// * 127.5 + 0.5 = 128.
		return (byte)((fValue-m_fMinValue)*m_fPrecisionRev+0.5f);
	}
	public float CalcValueUShort(ushort Data)
	{
		return Data*m_fPrecision+m_fMinValue;
	}
	public ushort CalcDataToUShort(float fValue)
	{
		
		return (ushort)((fValue-m_fMinValue)*m_fPrecisionRev+0.5f);
	}
}
/// <summary>
/// Static values shared across the whole app; each stays null, 0 or false until something sets it.
/// </summary>
public static class gConfigVar
{
    public static string gAccountName { get; set; }
    public static string gPassword {  get; set; }
	public static string gOutputDebug { get; set; }
	public static string  gStrGameSvrIP { get; set; }

	public static int giGameSvrPort{ get; set; }
	public static uint gGSvrKey { get; set; }
	public static int gGSID { get; set; }
	public static uint gUser_GUID { get; set; }
	public static string gUser_NAME { get; set; }
	public static int gUser_GENDER { get; set; }
	public static int gWorld_ID { get; set; }
	public static int MySelf_ID { get; set; }
    public static uint MySelf_GUID { get; set; }
	public static int gSceneID { get; set; }
	public static bool bShowLoadingTex { get; set; }
	public static bool bShowSelectRoleTex { get; set; }
	public static bool bShowLoginTex { get; set; }
	public static string strLoginIp { get; set; }
	public static int nLoginPort { get; set; }

	public static uint[] STATIC_HAIR_COLOR = { 0xE33002FF,	0x06E4CEFF,	0xDF9D03FF };
}
