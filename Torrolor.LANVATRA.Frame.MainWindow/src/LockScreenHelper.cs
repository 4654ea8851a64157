using System;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// 锁屏状态：锁屏窗口显示/隐藏时通知，关心锁屏的部分订阅 LockStatusUpdated
    /// </summary>
    public static class LockScreenHelper
    {
        /// <summary>
        /// 当前是否锁屏
        /// </summary>
        public static bool IsLocked { get; private set; }

        /// <summary>
        /// 锁屏状态变化（参数为是否锁屏）
        /// </summary>
        public static event Action<bool> LockStatusUpdated;

        public static void NotifyLockStatusUpdate(bool isLocked)
        {
            IsLocked = isLocked;
            LockStatusUpdated?.Invoke(isLocked);
        }
    }
}
