namespace Torrolor.LANVATRA.Frame.UserControls.HotKeyLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Input;

    /// <summary>
    /// 全局键盘钩子：SetHook 后，系统中的每次按下/抬起都引发 KeyDownEvent / KeyUpEvent。
    /// 处理函数返回非 0 表示已处理，该按键不再传给其它程序；返回 0 则照常传递。
    /// </summary>
    public class KeyboardHookHelper : HookHelperBase
    {
        public KeyboardHookHelper()
            : base(NativeMethods.WH_KEYBOARD_LL)
        {
        }

        /// <summary>
        /// 按键按下（参数为按键，返回非 0 则拦截）
        /// </summary>
        public event Func<Key, int> KeyDownEvent;

        /// <summary>
        /// 按键抬起（参数为按键，返回非 0 则拦截）
        /// </summary>
        public event Func<Key, int> KeyUpEvent;

        internal override bool Handle(int message, IntPtr lParam)
        {
            var data = (NativeMethods.KBDLLHOOKSTRUCT) Marshal.PtrToStructure(lParam, typeof (NativeMethods.KBDLLHOOKSTRUCT));
            Key key = KeyInterop.KeyFromVirtualKey(data.vkCode);
            Func<Key, int> handler = null;
            if (message == NativeMethods.WM_KEYDOWN || message == NativeMethods.WM_SYSKEYDOWN)
            {
                handler = this.KeyDownEvent;
            }
            else if (message == NativeMethods.WM_KEYUP || message == NativeMethods.WM_SYSKEYUP)
            {
                handler = this.KeyUpEvent;
            }
            return Invoke(handler, item => item(key));
        }
    }
}
