/// <summary>
/// Callback signature that receives the AbsAsynchTask it reports on.
/// </summary>
public delegate void AsynchTaskDelegate(AbsAsynchTask asynchTask);
