namespace Torrolor.LANVATRA.Frame.UserControls.HotKeyLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Input;

    /// <summary>
    /// 全局键盘钩子：SetHook 后，系统中的每次按下/抬起都引发 KeyDownEvent / KeyUpEvent。
    /// 处理函数返回非 0 表示已处理，该按键不再传给其它程序；返回 0 则照常传递。
    /// </summary>
    public class KeyboardHookHelper : IDisposable
    {
        /// <summary>
        /// 钩子回调须一直被引用，否则会被垃圾回收
        /// </summary>
        private readonly NativeMethods.HookProc hookProc;

        private IntPtr hookId = IntPtr.Zero;

        public KeyboardHookHelper()
        {
            this.hookProc = this.HookCallback;
        }

        /// <summary>
        /// 按键按下（参数为按键，返回非 0 则拦截）
        /// </summary>
        public event Func<Key, int> KeyDownEvent;

        /// <summary>
        /// 按键抬起（参数为按键，返回非 0 则拦截）
        /// </summary>
        public event Func<Key, int> KeyUpEvent;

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
            this.hookId = NativeMethods.SetWindowsHookEx(NativeMethods.WH_KEYBOARD_LL, this.hookProc, NativeMethods.CurrentModuleHandle(), 0);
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
                if (handler != null && Invoke(handler, key) != 0)
                {
                    return (IntPtr) 1;
                }
            }
            return NativeMethods.CallNextHookEx(this.hookId, nCode, wParam, lParam);
        }

        /// <summary>
        /// 依次调用各处理函数，任一返回非 0 即视为已处理
        /// </summary>
        private static int Invoke(Func<Key, int> handler, Key key)
        {
            int handled = 0;
            foreach (Func<Key, int> item in handler.GetInvocationList())
            {
                if (item(key) != 0)
                {
                    handled = 1;
                }
            }
            return handled;
        }
    }
}
