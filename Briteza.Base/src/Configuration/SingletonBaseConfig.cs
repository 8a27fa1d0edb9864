/*
 * Lazily creates one instance per derived config type and loads its data under a lock before
 * handing it out.
 */
namespace Briteza.Base.Configuration
{
    /// <summary>
    /// 配置单例的基类：取 Instance 时，若 IsNeedInit() 为真则先调用 InitData() 读入配置。
    /// ForceInitWhenNextUse() 让下次取用时重新读入。
    /// </summary>
    public abstract class SingletonBaseConfig<T> where T : SingletonBaseConfig<T>, new()
    {
        /// <summary>
        /// Static fields exist once per closed type T, so each derived config class has its own
        /// instance and lock.
        /// </summary>
        static T m_instance;
        static readonly object m_lock = new object();

        // 已读入配置
        protected bool m_bInit;

        public static T Instance
        {
            get
            {
                lock (m_lock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new T();
                    }
                    if (m_instance.IsNeedInit())
                    {
                        m_instance.InitData();
                        // Set only after InitData returns; if InitData throws, the flag stays
                        // false and the next access tries again.
                        m_instance.m_bInit = true;
                    }
                    return m_instance;
                }
            }
        }

        public static T GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// 读入配置。
        /// </summary>
        public abstract void InitData();

        /// <summary>
        /// 下次取用时重新读入。
        /// </summary>
        public virtual void ForceInitWhenNextUse()
        {
            // Only clears the flag; the actual reload happens inside the next Instance access.
            m_bInit = false;
        }

        /// <summary>
        /// 取用前是否需要（重新）读入。
        /// </summary>
        public virtual bool IsNeedInit()
        {
            return !m_bInit;
        }
    }
}
