/*
 * Gives each type T one shared instance, built with T's parameterless constructor on the first
 * read of Instance.
 */
namespace Briteza.Base.Global
{
    /// <summary>
    /// 单例基类：第一次取 Instance 时用无参构造创建。
    /// </summary>
    public class SingletonBase<T> where T : new()
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each T has its own
        /// instance and lock.
        /// </summary>
        static T m_instance;
        static readonly object m_lock = new object();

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
                    return m_instance;
                }
            }
        }
    }
}
