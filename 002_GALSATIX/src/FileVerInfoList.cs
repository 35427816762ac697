/*
 * Parses, stores and compares lists of versioned file records, where each record is one text line
 * of fields separated by '|': name, MD5, size, path and directory. FileVerInfoList reads lines
 * from a file or a reader until the first empty line, merges each parsed record by path, and
 * writes the records back in list order with the same field layout. CompareTo matches records on
 * path plus MD5 and turns the differences into FileVerChange entries. A FileVerChange's DeleteFile
 * removes the matching file under the local data directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region Asset Struct
public sealed class FileVerInfo
{
    /// <summary>
    /// Shared separator for both Load and ToString, so changing it also changes how lines that were
    /// saved earlier are parsed.
    /// </summary>
    public static char delimiter = '|';

    /// <summary>
    /// 初始化
    /// </summary>
    private FileVerInfo(string name, string md5, string size, string path, string dir)
    {
        _fileName = name;
        _path = FileUtils.TrimPath(path);
        _md5 = md5;
        // Size text is trimmed and then parsed; a non-numeric size makes long.Parse throw, so one
        // bad line aborts the whole list load.
        _length = long.Parse(size.Trim());
        _Dir = dir;
    }


    /// <summary>
    /// 从一个项中加载
    /// </summary>
    public static FileVerInfo Load(string text)
    {
        string[] arr = text.Split(FileVerInfo.delimiter);

        // Five fields are needed; a line such as "a|m|10|p", which has four fields, yields null,
        // and FileVerInfoList.Update skips null. Fields past the fifth are ignored.
        if (arr.Length <= 4)
            return null;
        return new FileVerInfo(arr[0], arr[1], arr[2], arr[3],arr[4]);
    }

    /// <summary>
    /// 更新属性-如果根本的属性都有区别
    /// </summary>
    public void Update(FileVerInfo asset)
    {
        //资源的路径不一样不能修改，需要重新加载
        if (this._path != asset._path)
        {
            return;
        }

        //若地址相同，只需更改MD5即可
        if (this._md5 != asset._md5)
        {
            // Only the MD5 is copied from the incoming record; name, length and directory keep
            // their old values.
            this._md5 = asset._md5;
        }
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Equality uses only path and MD5, so records for the same path with different names or sizes
    /// still compare equal. DiffVCAssetList relies on this to spot content changes.
    /// </summary>
    public override bool Equals(object obj)
    {
        FileVerInfo checkItem = obj as FileVerInfo;
        if (null == checkItem)
        {
            return false;
        }
        if (this._path == checkItem._path && this._md5 == checkItem._md5)
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        // Fields are written as name, MD5, length, path, directory, which is the order Load reads
        // them back. For example, name "a", md5 "m", length 10, path "p" and dir "d" give
        // "a|m|10|p|d".
        return string.Format("{0}{1}{2}{1}{3}{1}{4}{1}{5}", _fileName, FileVerInfo.delimiter, _md5, _length, _path,_Dir);
    }

    public string _fileName
    {
        private set;
        get;
    }

    public string _md5
    {
        private set;
        get;
    }

    public long _length
    {
        private set;
        get;
    }

    public string _path
    {
        private set;
        get;
    }

    public string _Dir
    {
        private set;
        get;
    }
}
#endregion

#region Change Struct

public sealed class FileVerChange
{
    public enum eFileVerChgState
    {
        /// <summary>
        /// 删
        /// </summary>
        DEL = 1,
        /// <summary>
        /// 增
        /// </summary>
        ADD = 2,
    }
    public FileVerChange(string path, eFileVerChgState state)
    {
        this.path = path;
        this.state = state;
    }

    public string path
    {
        private set;
        get;
    }

    public eFileVerChgState state
    {
        private set;
        get;
    }

    /// <summary>
    /// Resolves path against FileUtils.LocalDataDir and deletes the file only if it exists, so a
    /// file that is already gone is not an error.
    /// </summary>
    public void DeleteFile()
    {
        string fullPath = Path.Combine(FileUtils.LocalDataDir, path);
        if (FileUtils.IsFileExist(fullPath))
        {
            FileUtils.DeleteFile(fullPath);
        }
    }

}
#endregion
#region SaveList Struct

public sealed class FileVerChangeList : List<FileVerChange>
{
}


public sealed class FileVerInfoList : List<FileVerInfo>
{
	public FileVerInfoList () : base()
	{
	}	

    /// <summary>
    /// 从文件路径中读取所有项
    /// </summary>
    public int Load(string path)
    {
        // The return value is the number of lines read, not the number of records kept.
        using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read))
        {
            using (StreamReader sr = new StreamReader(fs))
            {
                int result  = Load(sr);
                sr.Close();
                return result;
            }
        }
    }

    /// <summary>
    /// 保存项到文件路径
    /// </summary>
    public int Save(string path)
    {
        // Any existing file is deleted first so that the new content replaces it entirely, rather
        // than leaving old bytes past the new end when the list is shorter.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        
        string dirPath = Path.GetDirectoryName(path);
        FileUtils.CreateDirIfNotExist(dirPath);
        using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
        {
            using (StreamWriter sw = new StreamWriter(fs))
            { 
                CAppLogPrint.InfoFormat("Begin Save fileList");
                int result = Save(sw);
                sw.Close();
                CAppLogPrint.InfoFormat(string.Format("End Save fileList[{0}]", result));
                return result;
            }
        }
    }

    /// <summary>
    /// 从一个读取器中加载所有项
    /// </summary>
    public int Load(StreamReader reader)
    {
        int count = 0;
        string text = string.Empty;
        while (true)
        {
            text = reader.ReadLine();
            // Reading stops at end of stream (null) or at the first blank line, so records after a
            // blank line are never read.
            if (string.IsNullOrEmpty(text))
            {
                break;
            }

            FileVerInfo newInfo = FileVerInfo.Load(text);
            Update(newInfo);
                
            // Counts every non-empty line, including lines that failed to parse and were dropped
            // as null.
            ++count;
        }
        return count;
    }

    /// <summary>
    /// 保存列表项到写入器中
    /// </summary>
    public int Save(StreamWriter writer)
    {
        int count = 0;
        foreach (var ass in this)
        {
            writer.WriteLine(ass.ToString());
            // Flushes after each line, so lines already written reach the stream even if a later
            // write fails.
            writer.Flush();
            ++count;
        }
        return count;
    }

    /// <summary>
    /// 根据路径查询FileInfo
    /// </summary>
    public FileVerInfo Query(string path)
    {
        // List.Find returns the first record whose path is exactly equal, or null when none
        // matches.
        FileVerInfo finder = this.Find(delegate(FileVerInfo a)
        {
            return a._path == path;
        }
        );
        return finder;
    }
    
    public FileVerInfo QueryFileName(string filename)
    {
        FileVerInfo finder = this.Find(delegate(FileVerInfo a) {
            return a._fileName == filename;
        });
        return finder;
    }

    /// <summary>
    /// 更新资源信息，已有相同路径的项时只更新其MD5
    /// </summary>
    public void Update(FileVerInfo asset)
    {
        if (asset == null)
        {
            return;
        }

		// Looking up by path keeps at most one record per path when records enter only through
		// this method; a second record for the same path just refreshes the MD5 of the first.
		FileVerInfo finder = Query(asset._path);

        if (finder == null)
        {
            this.Add(asset);
        }
        else
        {
            finder.Update(asset);
        }
    }

    public void RemoveAsset(string path)
    {
        FileVerInfo rel = Query(path);
        if (rel != null)
        {
            this.Remove(rel);
        }
    }

    /// <summary>
    /// 与另一个列表比较，返回需要删除和添加的项
    /// </summary>
    public FileVerChangeList CompareTo(FileVerInfoList other)
    {
        FileVerChangeList diffVCList = DiffVCAssetList(other);
        return diffVCList;

    }


    /// <summary>
    /// Records in this list with no match in other (same path and MD5) become DEL, and records in
    /// other with no match here become ADD; all DELs come before all ADDs. For example, if this
    /// list has p with MD5 X and other has p with MD5 Y, the result is DEL p and then ADD p. Each
    /// lookup is a linear Find, so the cost grows with the product of the two list sizes.
    /// </summary>
    private FileVerChangeList DiffVCAssetList(FileVerInfoList other)
    {
        FileVerChangeList result = new FileVerChangeList();
        foreach (FileVerInfo local in this)
        {
            FileVerInfo finder = other.Find(delegate(FileVerInfo vc)
            {
                return vc.Equals(local);
            });
            if (finder == null)
            {
                result.Add(new FileVerChange(local._path, FileVerChange.eFileVerChgState.DEL));
            }
        }
        foreach (FileVerInfo local in other)
        {
            FileVerInfo finder = this.Find(delegate(FileVerInfo vc)
            {
                return vc.Equals(local);
            });
            if (finder == null)
            {
                result.Add(new FileVerChange(local._path, FileVerChange.eFileVerChgState.ADD));
            }
        }
        return result;
    }


}

#endregion
