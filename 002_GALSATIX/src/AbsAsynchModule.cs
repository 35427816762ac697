using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Abstract class for implementing an asynchronous task system. Classes can
/// inherit from this class and initialise the asynchronous system to operate
/// in separate threads.
/// </summary>
public abstract class AbsAsynchModule  {

    /// <summary>
    /// The thread that the asynchronous module operates within.
    /// </summary>
    protected Thread asynchThread;
    /// <summary>
    /// Volatile running flag for the running thread. It is volatile as it may
    /// be called by another thread later on.
    /// </summary>
    protected volatile bool isRunning = false;
    /// <summary>
    /// Queue holding the tasks to be executed by the thread.
    /// </summary>
    protected Queue<AbsAsynchTask> runningTaskQueue = new Queue<AbsAsynchTask>();
    /// <summary>
    /// Queue holding tasks waiting execution.
    /// </summary>
    protected Queue<AbsAsynchTask> waitingTaskQueue = new Queue<AbsAsynchTask>();
    /// <summary>
    /// Object for synchronisation. Using waitingQueue instead is dangerous
    /// because the queue changes object throughout execution, so synchronised
    /// blocks would fail in this case.
    /// </summary>
    private object logLook = new object();


    // Constructor
    public AbsAsynchModule()
    {
        // The thread starts in the base constructor. Run and StartOKCallback can therefore execute
        // before a derived constructor body assigns its fields.
        Start();
    }
	
	
	protected virtual void StartOKCallback()
	{
		
	}
	
	protected virtual void StartExceptionCallback(Exception ex)
	{
		LogModule.Log(ex.Message);
	}
	
	
	/// <summary>
    /// Add this task to the queue for execution in the other thread.
    /// </summary>
    public void AddAsynchTask(AbsAsynchTask task)
    {
        lock(logLook)
        {
            waitingTaskQueue.Enqueue(task);
            // Wakes the worker if it is waiting in Run for an empty queue.
            Monitor.Pulse(logLook);
        }
    }

    /// <summary>
    /// Starts this thread running.
    /// </summary>
    public void Start()
    {
        //If the thread has been set running just return
        if(isRunning) return;
        try
        {
            //Initialise the thread
            asynchThread = new Thread(new ThreadStart(Run));
            // Set before the thread starts, so Run's loop sees true.
            isRunning = true;
            asynchThread.Start();
			StartOKCallback();
        }
        catch(Exception ex)
		{
            // Cleared on failure so Start can be tried again.
            isRunning = false;
            StartExceptionCallback(ex);
		}
    }

    /// <summary>
    /// Starts and holds the thread. This tries to execute all tasks (if there
    /// are too many it will start repeating ones). This stops tasks re-
    /// arranging themselves circularly at the moment.
    /// </summary>
    protected void Run()
    {
        while(isRunning)
        {
            //When the running queue is empty, swap the queues
            if(runningTaskQueue.Count == 0)
            {
                lock(logLook)
                {
                    // Wait releases the lock while blocked. The loop rechecks the count after each
                    // wake.
                    while(isRunning && waitingTaskQueue.Count == 0)
                        Monitor.Wait(logLook);
                    // After the swap, producers fill the other queue while the worker drains this
                    // one without holding the lock.
                    Queue<AbsAsynchTask> temp = runningTaskQueue;
                    runningTaskQueue = waitingTaskQueue;
                    waitingTaskQueue = temp;
                }//End lock
            }
            else
            {
                //Empty the executing queue
                while(runningTaskQueue.Count > 0)
                {
                    AbsAsynchTask task = runningTaskQueue.Dequeue();
                    try
                    {
                        task.Execute();
                    }
                    catch(Exception e)
                    {
                        // A throwing task is logged and the rest of the batch still runs.
                        LogModule.LogException(e.Message);
                    }
                }
            }
        }

        //Clear the remaining Tasks when the module shuts down
        runningTaskQueue.Clear();
        waitingTaskQueue.Clear();
    }

    /// <summary>
    /// Shuts the thread down.
    /// </summary>
    public virtual void Shutdown()
    {
        if(!isRunning) return;

        // The worker sees this when it next tests the flag: after the current batch, or when the
        // pulse below wakes it from waiting.
        isRunning = false;
        lock(logLook)
        {
            Monitor.Pulse(logLook);
        }
    }
	
    public virtual string GetID()
    {
        return "AbsAsynchModule";
    }
	

}
