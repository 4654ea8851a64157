namespace Torrolor.LANVATRA.Frame.UserControls.HotKeyLib
{
    using System;

    /// <summary>
    /// 全局鼠标钩子：SetHook 后，鼠标左/右键按下时引发 LMouseDownEvent / RMouseDownEvent。
    /// 处理函数返回非 0 表示已处理，该次点击不再传给其它程序；返回 0 则照常传递。
    /// </summary>
    public class MouseHookHelper : IDisposable
    {
        /// <summary>
        /// 钩子回调须一直被引用，否则会被垃圾回收
        /// </summary>
        private readonly NativeMethods.HookProc hookProc;

        private IntPtr hookId = IntPtr.Zero;

        public MouseHookHelper()
        {
            this.hookProc = this.HookCallback;
        }

        /// <summary>
        /// 左键按下（返回非 0 则拦截）
        /// </summary>
        public event Func<int> LMouseDownEvent;

        /// <summary>
        /// 右键按下（返回非 0 则拦截）
        /// </summary>
        public event Func<int> RMouseDownEvent;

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
            this.hookId = NativeMethods.SetWindowsHookEx(NativeMethods.WH_MOUSE_LL, this.hookProc, NativeMethods.CurrentModuleHandle(), 0);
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

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                int message = wParam.ToInt32();
                Func<int> handler = message == NativeMethods.WM_LBUTTONDOWN ? this.LMouseDownEvent
                                    : message == NativeMethods.WM_RBUTTONDOWN ? this.RMouseDownEvent
                                    : null;
                if (handler != null)
                {
                    int handled = 0;
                    foreach (Func<int> item in handler.GetInvocationList())
                    {
                        if (item() != 0)
                        {
                            handled = 1;
                        }
                    }
                    if (handled != 0)
                    {
                        return (IntPtr) 1;
                    }
                }
            }
            return NativeMethods.CallNextHookEx(this.hookId, nCode, wParam, lParam);
        }
    }
}
