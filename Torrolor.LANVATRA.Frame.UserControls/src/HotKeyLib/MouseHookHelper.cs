namespace Torrolor.LANVATRA.Frame.UserControls.HotKeyLib
{
    using System;

    /// <summary>
    /// 全局鼠标钩子：SetHook 后，鼠标左/右键按下时引发 LMouseDownEvent / RMouseDownEvent。
    /// 处理函数返回非 0 表示已处理，该次点击不再传给其它程序；返回 0 则照常传递。
    /// </summary>
    public class MouseHookHelper : HookHelperBase
    {
        public MouseHookHelper()
            : base(NativeMethods.WH_MOUSE_LL)
        {
        }

        /// <summary>
        /// 左键按下（返回非 0 则拦截）
        /// </summary>
        public event Func<int> LMouseDownEvent;

        /// <summary>
        /// 右键按下（返回非 0 则拦截）
        /// </summary>
        public event Func<int> RMouseDownEvent;

        internal override bool Handle(int message, IntPtr lParam)
        {
            Func<int> handler = message == NativeMethods.WM_LBUTTONDOWN ? this.LMouseDownEvent
                                : message == NativeMethods.WM_RBUTTONDOWN ? this.RMouseDownEvent
                                : null;
            return Invoke(handler, item => item());
        }
    }
}
