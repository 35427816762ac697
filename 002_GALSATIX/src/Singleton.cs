/// <summary>
/// Gives one shared T per type argument: the static constructor builds it with new T() before
/// Instance is first read, and Instance returns it inside a lock.
/// </summary>
public class Singleton<T> where T : new()
{
    protected static T instance;
    
    public static T Instance
    {
        get
        {
            lock (_lock)//防止不同线程同时访问 加锁，但是会消耗性能，程序运行的结果是一样的 建议不加锁
            {
                return Singleton<T>.instance;
            }
        }
    }

    static object _lock = new object();

    static Singleton()//静态构造函数，这个函数只会有一次自动加载
    {
        Singleton<T>.instance = new T();
    }

    protected Singleton()
    { }
}
