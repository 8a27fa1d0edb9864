/*
 * Runs queued background tasks one after another on a single worker thread and carries unfinished
 * ones across restarts. One shared instance holds a queue guarded by one lock. AddTask enqueues
 * and pulses; the worker waits on the same lock, peeks a task, runs its action outside the lock
 * and only then dequeues it. Stop sets the stop flag, joins the worker and writes what is left to
 * a JSON file, which Start reads back, deletes and re-enqueues before starting a new worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Newtonsoft.Json;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>后台任务的进度回调：0..1</summary>
    public delegate void DelegateAsyncCallbackRate(float _rate);

    /// <summary>
    /// 后台任务的动作。AssemblyName/ClassName 用于程序退出时挂起、下次启动时按反射重新创建（须有无参构造）。
    /// </summary>
    public interface IAsyncTaskAction
    {
        string AssemblyName();
        string ClassName();
        /// <summary>对一个节点执行任务；失败时抛出异常</summary>
        void StartTask(BritezaGraphNode _data, DelegateAsyncCallbackRate _callRate);
    }

    /// <summary>
    /// 一个后台任务：数据节点 + 动作。没有数据或动作时创建即为出错（IsErr），不会被排入。
    /// </summary>
    public class BritezaAsyncEventTask
    {
        public BritezaGraphNode Data { get; private set; }
        public IAsyncTaskAction Action { get; private set; }
        /// <summary>任务类型（显示用，例如“绑定PDF”）</summary>
        public string TaskType { get; set; }
        /// <summary>进度 0..1</summary>
        public float Rate { get; internal set; }
        /// <summary>出错信息；空串表示没有出错</summary>
        public string Error { get; internal set; }
        public bool IsFinish { get; internal set; }

        /// <summary>
        /// A missing node or entity is checked before a missing action, so it wins the error text;
        /// a task built with an error is later rejected by AddTask.
        /// </summary>
        public BritezaAsyncEventTask(BritezaGraphNode _data, IAsyncTaskAction _action)
        {
            Data = _data;
            Action = _action;
            TaskType = "";
            Error = "";
            if (_data == null || _data.entity == null)
            {
                Error = "后台任务没有数据";
            }
            else if (_action == null)
            {
                Error = "后台任务没有动作";
            }
        }

        public bool IsErr()
        {
            return !string.IsNullOrEmpty(Error);
        }
    }

    /// <summary>
    /// 后台任务执行器：排入的任务在一个后台线程中依次执行。主窗体加载时 Start（并恢复上次挂起的任务），
    /// 退出时 Stop：等当前任务做完，其余未执行的任务写入 缓存目录\AsyncTask\pending.json，下次 Start 时继续。
    /// 出错的任务记入 缓存目录\AsyncTask\error.log。
    /// </summary>
    public class AsyncTaskWatcher
    {
        static readonly AsyncTaskWatcher s_instance = new AsyncTaskWatcher();
        public static AsyncTaskWatcher Instance { get { return s_instance; } }

        readonly object m_lock = new object();
        readonly Queue<BritezaAsyncEventTask> m_queue = new Queue<BritezaAsyncEventTask>();
        Thread m_thread;
        /// <summary>
        /// Starts true, so tasks added before Start only accumulate in the queue; Start clears it
        /// and Stop sets it again.
        /// </summary>
        bool m_bStop = true;

        /// <summary>
        /// Serialized form of a queued task: the action is kept as assembly and class name so it
        /// can be recreated by reflection, together with the display type and the data node.
        /// </summary>
        class PendingTask
        {
            public string TaskType;
            public string AssemblyName;
            public string ClassName;
            public BritezaGraphNode Data;
        }

        AsyncTaskWatcher()
        {
        }

        static string _Dir()
        {
            string dir = Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "AsyncTask");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>排入一个任务（出错的任务不排入）；执行器已启动时立即开始</summary>
        public void AddTask(BritezaAsyncEventTask _task)
        {
            if (_task == null || _task.IsErr())
            {
                return;
            }
            lock (m_lock)
            {
                m_queue.Enqueue(_task);
                // PulseAll wakes a worker blocked in Monitor.Wait; with no worker running the task
                // just waits in the queue for Start.
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>尚未完成的任务</summary>
        public IList<BritezaAsyncEventTask> GetPendingTasks()
        {
            lock (m_lock)
            {
                // The copy is taken under the lock and still includes the task being run, since
                // the worker dequeues only after it finishes.
                return m_queue.ToList();
            }
        }

        /// <summary>启动执行器，并恢复上次挂起的任务</summary>
        public void Start()
        {
            lock (m_lock)
            {
                if (!m_bStop)
                {
                    return;
                }
                m_bStop = false;
            }
            // The flag is cleared before loading, so a concurrent Start returns early; loaded
            // tasks go behind any added before Start.
            foreach (BritezaAsyncEventTask task in _LoadPending())
            {
                AddTask(task);
            }
            m_thread = new Thread(_Run) { IsBackground = true, Name = "AsyncTaskWatcher" };
            m_thread.Start();
        }

        /// <summary>停止执行器：当前任务做完后停止，未执行的任务（包括未启动时排入的）挂起到文件</summary>
        public void Stop()
        {
            Thread thread;
            lock (m_lock)
            {
                // Setting the flag and pulsing under the lock makes an idle worker return at once;
                // a busy worker sees the flag after its current task.
                m_bStop = true;
                Monitor.PulseAll(m_lock);
                thread = m_thread;
            }
            if (thread != null)
            {
                thread.Join();
            }
            m_thread = null;
            lock (m_lock)
            {
                // After the join the running task has already been dequeued, so only tasks not yet
                // started are saved; an empty queue deletes the file instead.
                _SavePending(m_queue.ToList());
                m_queue.Clear();
            }
        }

        void _Run()
        {
            while (true)
            {
                BritezaAsyncEventTask task;
                lock (m_lock)
                {
                    // The stop flag is checked before taking a task, so on stop the remaining
                    // tasks stay queued for Stop to save.
                    while (!m_bStop && m_queue.Count == 0)
                    {
                        Monitor.Wait(m_lock);
                    }
                    if (m_bStop)
                    {
                        return;
                    }
                    task = m_queue.Peek();
                }
                try
                {
                    // The progress callback sets Rate from this worker thread; Rate becomes 1 only
                    // when StartTask returns normally.
                    task.Action.StartTask(task.Data, _rate => task.Rate = _rate);
                    task.Rate = 1;
                }
                catch (Exception ex)
                {
                    task.Error = ex.Message;
                    _LogError(task);
                }
                // Set on success and failure alike, so a finished task is told apart by IsErr.
                task.IsFinish = true;
                lock (m_lock)
                {
                    m_queue.Dequeue();
                }
            }
        }

        static void _LogError(BritezaAsyncEventTask _task)
        {
            try
            {
                // One tab-separated line per failure: local timestamp, task type, entity key
                // string and error message; IO errors while logging are swallowed so the worker
                // keeps going.
                File.AppendAllText(Path.Combine(_Dir(), "error.log"), string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}{4}",
                    DateTime.Now, _task.TaskType, _task.Data.entity.GetKeyString(), _task.Error, Environment.NewLine));
            }
            catch (IOException)
            {
            }
        }

        static void _SavePending(IList<BritezaAsyncEventTask> _lstTask)
        {
            string file = Path.Combine(_Dir(), "pending.json");
            if (_lstTask.Count == 0)
            {
                File.Delete(file);
                return;
            }
            List<PendingTask> lst = _lstTask.Select(o => new PendingTask
            {
                TaskType = o.TaskType,
                AssemblyName = o.Action.AssemblyName(),
                ClassName = o.Action.ClassName(),
                Data = o.Data,
            }).ToList();
            File.WriteAllText(file, JsonConvert.SerializeObject(lst));
        }

        static IList<BritezaAsyncEventTask> _LoadPending()
        {
            List<BritezaAsyncEventTask> lst = new List<BritezaAsyncEventTask>();
            string file = Path.Combine(_Dir(), "pending.json");
            if (!File.Exists(file))
            {
                return lst;
            }
            // A file that deserializes to null gives no tasks. A reflection error is logged and
            // that entry skipped. An object that isn't an IAsyncTaskAction becomes null through
            // the cast, so its task carries an error and AddTask drops it.
            foreach (PendingTask p in JsonConvert.DeserializeObject<List<PendingTask>>(File.ReadAllText(file)) ?? new List<PendingTask>())
            {
                IAsyncTaskAction action;
                try
                {
                    action = ReflectHelper.CreateCoClass(p.AssemblyName, p.ClassName, null) as IAsyncTaskAction;
                }
                catch (Exception ex)
                {
                    BritezaAsyncEventTask bad = new BritezaAsyncEventTask(p.Data, null) { TaskType = p.TaskType, Error = ex.Message };
                    _LogError(bad);
                    continue;
                }
                lst.Add(new BritezaAsyncEventTask(p.Data, action) { TaskType = p.TaskType });
            }
            // Deleting the file after reading restores each saved set once; the next Stop writes a
            // new one.
            File.Delete(file);
            return lst;
        }
    }
}
