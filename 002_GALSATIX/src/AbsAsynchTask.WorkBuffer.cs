/// <summary>
/// 所有异步任务基类
/// 如：异步下载任务，异步ORM同步到数据库，异步图片加载等等。
/// </summary>
public abstract partial class AbsAsynchTask
{
    /// <summary>
    /// 工作缓冲长度
    /// </summary>
    public int WorkBufferSize = 0;

    /// <summary>
    /// 所处理的文件的总长度。
    /// </summary>
    public int TotalLength = 0;

    /// <summary>
    /// 执行结果
    /// </summary>
    public byte[] Result
    {
        get;
        protected set;
    }

    /// <summary>
    /// 给当前任务初始化一个工作缓冲长度
    /// </summary>
    /// <param name="bufferSize"></param>
    public void InitWorkBufferSize(int bufferSize)
    {
        WorkBufferSize = bufferSize;
    }

}
