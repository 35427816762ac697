/*
 * Extracts a 7z or zip archive stored under FileUtils.LocalDataDir on a worker thread and reports
 * the result through the per-frame update loop. Initialize picks the format from the file
 * extension, builds the archive and output paths, and registers for updates. It then reads the
 * total size and file count and starts OnStartDownload. The worker extracts the files and records
 * success or an error message through Finshed, and update passes that result to the callback once.
 * While the thread runs, callers can poll currentPro against allLength to track progress.
 */
using System;
using System.Threading;
using System.IO;

public class Un7zFile : UpdateComponent
{
  public enum DeCompassType
  {
    _7z,
    zip
  }

  /// <summary>
  /// One-element arrays handed to the extraction calls. currentPro reads progress for 7z archives
  /// and progress2 for zip archives.
  /// </summary>
  public int[] progress = new int[1];
  public int[] progress2 = new int[1];

  DeCompassType type;
  int lzres;
  public long tsize;
  string name;
  string pathfileName;
  string unzipdir;
  public int iallcount = 0;
  public delegate void Un7zCallBack(bool succeed, string fileName, byte[] buffer, string error);

  private string mError = string.Empty;
  private string outPath = string.Empty;

  private Un7zCallBack callBack;

  bool bOver = false;
  bool bFinshed;
  bool bSucceed;
  bool  bLarge;

  public Un7zFile(string archiveName, string dir, Un7zCallBack callback, bool s, bool isLarge = true,bool createDir = true)
  {
    Initialize(archiveName, dir, callback,
        s, false, 0, 0, isLarge,createDir);
  }

  public Un7zFile(string archiveName, string dir, Un7zCallBack callback, long v, long lv)
  {
    Initialize(archiveName, dir, callback,
        false, true, v, lv);
  }

  private void Initialize(
      string archiveName, string dir, Un7zCallBack callback,
      bool s, bool b, long v, long lv,bool isLarge = true, bool createDir = true)
  {
    Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
    bFinshed = false;
    bLarge = isLarge;
    outPath = dir;
    name = archiveName;
    // The text after the last dot decides the format. Any other extension leaves type at its
    // default value, _7z.
    switch (archiveName.Substring(archiveName.LastIndexOf('.') + 1))
    {
      case "7z":
        type = DeCompassType._7z;
        break;
      case "zip":
        type = DeCompassType.zip;
        break;
    }

    // Example: name "res/a.7z" gives pathfileName LocalDataDir + "res/a.7z" and unzipdir
    // LocalDataDir + "res/a/".
    pathfileName = FileUtils.LocalDataDir + Path.GetDirectoryName(name) + "/";
    unzipdir = pathfileName + Path.GetFileNameWithoutExtension(name) + "/";
    pathfileName = pathfileName + Path.GetFileName(name);
    if(!createDir)
    {
      // With no subfolder, the fallback destination is the folder that holds the archive.
      unzipdir = Path.GetDirectoryName(pathfileName);
    }
    else
    {
      FileUtils.CreateDirIfNotExist(unzipdir);
    }
    CAppLogPrint.InfoFormat("Un7zFile unzipdir------ {0}----- pathfileName--------{1}", unzipdir, pathfileName);

    callBack = callback;
    switch(type)
    {
      case DeCompassType._7z:
        tsize = lzma.get7zInfo(pathfileName, null, null);
        iallcount = lzma.trueTotalFiles;
        lzma.setProps(9, 16777216, 3, 0, 2, 32, 2);
        break;
      case DeCompassType.zip:
        tsize = lzip.getFileInfo(pathfileName, unzipdir, null);
        iallcount = lzip.getTotalFiles(pathfileName, null);
        break;
    }
    CAppLogPrint.InfoFormat("Un7zFile tsize------ {0}----- iallcount--------{1}", tsize, iallcount);
    thread = ThreadManager.GetInstance().StartThread(new ThreadStart(OnStartDownload));
    
  }

  public string Name
  {
    get { return name; }
  }

  public long currentPro
  {
    get
    {
      switch(type)
      {
        case DeCompassType._7z:
          return progress[0];
        case DeCompassType.zip:
          return progress2[0];
        default:
          return progress[0];
      }
    }
  }

  /// <summary>
  /// The progress units differ by format: 7z compares against the file count, and zip compares
  /// against the size returned by getFileInfo.
  /// </summary>
  public long allLength
  {
    get
    {
      switch(type)
      {
        case DeCompassType._7z:
          return iallcount;
        case DeCompassType.zip:
          return tsize;
        default:
          return tsize;
      }
    }
  }

  void Finshed(bool succeed, string filename, string error)
  {
    bFinshed = true;
    bSucceed = succeed;
    mError = error;
  }

  ~Un7zFile()
  {
    Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
  }

  public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
  {
    if(bOver)
      return;
    // bOver makes the callback fire only once. The buffer argument passed here is always null.
    if(bFinshed)
    {
      bOver = true;
      if(callBack != null)
        callBack(bSucceed, name, null, mError);
    }
  }

  public void Destroy()
  {
    CAppLogPrint.InfoFormat("ThreadManager.GetInstance().StopThread");
    ThreadManager.GetInstance().StopThread(this.thread);
    Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
  }

  public System.Threading.Thread thread;

  public void OnStartDownload()
  {
    try
    {
	    switch (this.type)
	    {
	        case DeCompassType._7z:
	            // A non-empty dir argument from the constructor overrides unzipdir as the
	            // destination.
	            if (!string.IsNullOrEmpty(this.outPath))
	            {
	                this.lzres = lzma.doDecompress7zip(pathfileName, this.outPath, this.progress, this.bLarge, true, null, null);
	            }
	            else
	            {
	                this.lzres = lzma.doDecompress7zip(this.pathfileName, this.unzipdir, this.progress, this.bLarge, true, null, null);
	            }
	            break;
	        case DeCompassType.zip:
	            if (!string.IsNullOrEmpty(this.outPath))
	            {
	                this.lzres = lzip.decompress_File(this.pathfileName, this.outPath, this.progress, null, this.progress2);
	            }
	            else
	            {
	                this.lzres = lzip.decompress_File(this.pathfileName, this.unzipdir, this.progress, null, this.progress2);
	            }
	            break;
	    }
      // The libraries report success as 1. Any other return code is placed into the error text.
      if (this.lzres == 1)
        Finshed(true, name, string.Empty);
      else
        Finshed(false, name, "decompress failed, code " + this.lzres);
    }
    catch(System.Exception ex)
    {
      // Finshed ignores its filename argument, so update still passes name to the callback.
      Finshed(false, null, ex.Message);
    }
  }
}
