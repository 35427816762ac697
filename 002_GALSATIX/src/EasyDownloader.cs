/// <summary>
/// 全部文件下载过程
/// </summary>
public delegate void AllDownloadingProgress(uint finishedCount, uint allCount);

/// <summary>
/// 当前单个文件下载过程
/// </summary>
public delegate void CurrentDownloadingProgress<TDItem>(TDItem dlItem);

/// <summary>
/// 文件下载成功
/// </summary>
public delegate void DownloadingSuccess(float usingTime);

/// <summary>
/// 单个文件下载成功
/// </summary>
public delegate void DownloadingOneFinish<TDItem>(TDItem dlItem);

/// <summary>
/// 文件下载失败
/// </summary>
public delegate void DownloadingFailed<TDItem>(TDItem dlItem);

/// <summary>
/// 暂停下载。
/// </summary>
public delegate void DownloadingPause<TDItem>(TDItem dlItem);

/// <summary>
/// 继续下载。
/// </summary>
public delegate void DownloadingResume<TDItem>(TDItem dlItem);

/// <summary>
/// Kept only for older callers.
/// </summary>
[System.Obsolete]
public delegate void DownLoadEnd(uint endTime);
[System.Obsolete]
public delegate void DownloadStart(uint startTime);
