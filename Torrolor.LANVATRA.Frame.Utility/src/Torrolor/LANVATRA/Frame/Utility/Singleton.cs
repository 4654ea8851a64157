using System.Threading;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 单例基类：Singleton&lt;T&gt;.Instance，子类可直接用 X.Instance
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T _instance;
        private static readonly object _lock = new object();

        /// <summary>
        /// 唯一实例（首次访问时创建）
        /// </summary>
        public static T Instance
        {
            get
            {
                // The lock is taken only while no instance exists. The second test inside stops
                // two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// 重新创建实例，之后的 Instance 返回新对象
        /// </summary>
        public static T ReNewInstance()
        {
            lock (_lock)
            {
                // Same lock as Instance. References taken earlier keep the old object; only reads
                // after this see the new one.
                _instance = new T();
                return _instance;
            }
        }
    }
}
