/*
 * Lazily created shared helper that starts a thread on a delegate and returns it, and aborts a
 * given thread, doing nothing for null.
 */
using System.Threading;



public class ThreadManager
{
    public ThreadManager()
    {
    }

    public static ThreadManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ThreadManager();
        }
        return _instance;
    }

    public Thread StartThread(ThreadStart start)
    {
        Thread thread = new Thread(start);
        thread.Start();
        return thread;
    }

    public void StopThread(Thread thread)
    {
        if (null != thread)
        {
            thread.Abort();
        }
    }

    private static ThreadManager _instance = null;
}
