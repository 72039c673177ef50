using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Zentafen.SystemUtils;

namespace Zentafen.DatabaseSearch.Data;

/// <summary>
/// A fixed set of worker threads for the database queries; each worker gets its own DbMgr
/// connection (DbMgr.AssignWorkerThread) before it runs a job, so DbMgr.GetDbMgr finds it.
/// </summary>
public class DbThreadPool : IDisposable
{
    private readonly BlockingCollection<Action> _jobs = new BlockingCollection<Action>();
    private readonly List<Thread> _threads = new List<Thread>();
    private readonly int _maxThreads;
    private int _idle;

    public DbThreadPool(int minThreads, int maxThreads)
    {
        _maxThreads = Math.Max(minThreads, maxThreads);
        for (var i = 0; i < minThreads; i++)
        {
            StartThread();
        }
    }

    public void Run(Action action)
    {
        lock (_threads)
        {
            if (_idle == 0 && _threads.Count < _maxThreads)
            {
                StartThread();
            }
        }
        _jobs.Add(action);
    }

    private void StartThread()
    {
        var thread = new Thread(Work) { IsBackground = true, Name = "DbThreadPool" };
        _threads.Add(thread);
        Interlocked.Increment(ref _idle);
        thread.Start();
    }

    private void Work()
    {
        try
        {
            foreach (var job in _jobs.GetConsumingEnumerable())
            {
                Interlocked.Decrement(ref _idle);
                try
                {
                    // A worker whose connection cannot be made still runs the job, which then
                    // reports its database and counts itself done.
                    try
                    {
                        DbMgr.AssignWorkerThread(Environment.CurrentManagedThreadId);
                    }
                    catch (Exception ex)
                    {
                        Kernel32.DebugLog(ex.ToString());
                    }
                    job();
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
                finally
                {
                    Interlocked.Increment(ref _idle);
                }
            }
        }
        catch (ObjectDisposedException)
        {
        }
    }

    public void Dispose()
    {
        _jobs.CompleteAdding();
    }
}
