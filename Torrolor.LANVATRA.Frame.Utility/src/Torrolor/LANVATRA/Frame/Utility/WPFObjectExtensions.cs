using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 在WPF UI线程上执行：对象本身是DispatcherObject时用它的Dispatcher，否则用Application的
    /// </summary>
    public static class WPFObjectExtensions
    {
        /// <summary>
        /// 同步执行（已在UI线程或没有Dispatcher时直接执行）
        /// </summary>
        public static void WPFDispatcherInvoke(this object obj, Action action)
        {
            var dispatcher = GetDispatcher(obj);
            // Runs inline when there is no dispatcher or the caller is already on the dispatcher's
            // thread.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Blocks the caller until the action has run on the dispatcher's thread.
                Invoke(dispatcher, action);
            }
        }

        /// <summary>
        /// 异步执行（没有Dispatcher时直接执行）
        /// </summary>
        public static void WPFDispatcherBeginInvoke(this object obj, Action action)
        {
            var dispatcher = GetDispatcher(obj);
            // With a dispatcher the action is always queued, even from the UI thread, so it runs
            // after the current work.
            if (dispatcher == null)
            {
                action();
            }
            else
            {
                BeginInvoke(dispatcher, action);
            }
        }

        // Dispatcher调用放在单独方法中：没有WPF的运行时（Mono）只在真有Dispatcher时才编译它们
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Invoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BeginInvoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.BeginInvoke(action);
        }

        private static Dispatcher GetDispatcher(object obj)
        {
            // A DispatcherObject carries the dispatcher of the thread that created it, which can
            // differ from the application's.
            if (obj is DispatcherObject dispatcherObject)
            {
                return dispatcherObject.Dispatcher;
            }
            try
            {
                return ApplicationDispatcher();
            }
            catch (Exception)
            {
                // 没有WPF（如Mono下）时没有Dispatcher
                return null;
            }
        }

        /// <summary>
        /// Kept out of line like Invoke, so a failure to load WPF surfaces as an exception caught
        /// in GetDispatcher.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dispatcher ApplicationDispatcher()
        {
            // Application.Current is null outside a WPF application, which leads to the inline
            // path.
            return Application.Current?.Dispatcher;
        }
    }
}
