namespace Torrolor.LANVATRA.Frame.UserControls.HotKeyLib
{
    using System;

    /// <summary>
    /// 全局低级钩子（键盘、鼠标）的共同部分：安装/卸载钩子，把消息交给子类处理，
    /// 子类认为已处理时不再传给其它程序，否则照常传递。
    /// </summary>
    public abstract class HookHelperBase : IDisposable
    {
        /// <summary>
        /// 钩子回调须一直被引用，否则会被垃圾回收
        /// </summary>
        private readonly NativeMethods.HookProc hookProc;

        private readonly int hookType;

        private IntPtr hookId = IntPtr.Zero;

        internal HookHelperBase(int hookType)
        {
            this.hookType = hookType;
            this.hookProc = this.HookCallback;
        }

        /// <summary>
        /// 是否已安装钩子
        /// </summary>
        public bool IsHooked => this.hookId != IntPtr.Zero;

        /// <summary>
        /// 安装钩子（已安装时不重复安装）
        /// </summary>
        public void SetHook()
        {
            if (this.IsHooked)
            {
                return;
            }
            this.hookId = NativeMethods.SetWindowsHookEx(this.hookType, this.hookProc, NativeMethods.CurrentModuleHandle(), 0);
        }

        /// <summary>
        /// 卸载钩子
        /// </summary>
        public void UnHook()
        {
            if (this.IsHooked)
            {
                NativeMethods.UnhookWindowsHookEx(this.hookId);
                this.hookId = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            this.UnHook();
        }

        /// <summary>
        /// 处理一条钩子消息，返回 true 表示已处理（拦截）
        /// </summary>
        internal abstract bool Handle(int message, IntPtr lParam);

        /// <summary>
        /// 依次调用各处理函数，任一返回非 0 即视为已处理
        /// </summary>
        internal static bool Invoke<THandler>(THandler handler, Func<THandler, int> call) where THandler : Delegate
        {
            if (handler == null)
            {
                return false;
            }
            int handled = 0;
            foreach (THandler item in handler.GetInvocationList())
            {
                if (call(item) != 0)
                {
                    handled = 1;
                }
            }
            return handled != 0;
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && this.Handle(wParam.ToInt32(), lParam))
            {
                return (IntPtr) 1;
            }
            return NativeMethods.CallNextHookEx(this.hookId, nCode, wParam, lParam);
        }
    }
}
