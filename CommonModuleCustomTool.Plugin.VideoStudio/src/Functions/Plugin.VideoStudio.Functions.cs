/*
 * Keeps video switching decisions tied to the globally selected video model, and tracks which
 * device IP addresses have been discovered in a table with one slot per unit under test.
 * ControlItem hands every swap query and swap action to Global.Instance, so it holds no state of
 * its own. In LocalDeviceManagement, DiscoveryCallBack fills slots through FindEmptyAndSet, and
 * Ping clears a slot through Reset when its address stops answering. All changes to the slot table
 * and its counter happen under one lock.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using CommonModuleCustomTool.Plugin.VideoStudio.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System.Windows.Threading;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Functions
{
    public class ControlItem : ControlItemBase
    {
        public ControlItem(string MagnetId, int count) : base(MagnetId, count, false)
        {
        }

        public override void AfterSwitchMoveSuccess()
        {
            Global.Instance.VideoControlModelSource?.UpdateTestStandard();
        }

        public override bool CanExcuteWinformPictureBoxSwap()
        {
            if (Global.Instance.VideoControlModelSource.TestUnits.Count > 0)//如果支持费码则增加费码状态，此处表示费码失败无法进行主动补位动作
            {
                // When the first unit has not failed under either status type, a swap is allowed
                // only once testing has finished. A failure allows it at once. With no units, the
                // method returns false.
                if (Global.Instance.VideoControlModelSource?.TestUnits[0]?.TestResult != VELNEVIO.TALRIMEX.TestStudioFramework.Model.TestStep.Status.FAIL && Global.Instance.VideoControlModelSource?.TestUnits[0]?.TestResult != Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL)
                    return Global.Instance.VideoControlModelSource.IsTestFinished;
                else
                    return true;
            }
            return false;
        }

        public override object GetNewVideoPlayeTestBasicVM()
        {
            return Global.Instance.VideoControlModelSource;
        }

        public override void WinformPictureBoxSwapAction(int selfIndex)
        {
            // selfIndex is 1-based, so selfIndex 3 selects list element 2.
            Global.Instance.VideoControlModelSource = Global.Instance.VideoControlModelList[selfIndex - 1];
        }
    }

    public class LocalDeviceManagement
    {
        public LocalDeviceManagement()
        {
            // The array has MaxCount + 1 entries and slot 0 is never used. For example, UUTNumber
            // 4 gives length 5 with slots 1 to 4. Slots start as empty strings rather than null,
            // which lets later code call Equals on them without a null check.
            ipList = new string[MaxCount + 1];
            for (int i = 1; i < MaxCount + 1; i++)
            {
                ipList[i] = string.Empty;
            }
        }

        private int nowCount;
        /// <summary>
        /// The initializer runs before the constructor body, so the array size comes from
        /// Global.Instance.UUTNumber at construction time.
        /// </summary>
        public int MaxCount { get; set; } = Global.Instance.UUTNumber;

        public string[] ipList { get; }

        private object lockObj = new object();

        public void FindEmptyAndSet(string ip)
        {
            lock (lockObj)
            {
                // When every slot is taken, new addresses are dropped.
                if (nowCount == MaxCount)
                    return;
                // The loop remembers the first empty slot but keeps scanning, so an address
                // already held in any slot leaves the table unchanged.
                int findIndex = -1;
                for (int i = 1; i < MaxCount + 1; i++)
                {
                    if (string.IsNullOrEmpty(ipList[i]) && findIndex == -1)
                    {
                        findIndex = i;
                    }
                    if (ipList[i].Equals(ip))
                    {
                        return;
                    }
                }

                if (findIndex != -1)
                {
                    ipList[findIndex] = ip;
                    nowCount++;
                }
            }
        }

        public void Reset(int index)
        {
            lock (lockObj)
            {
                // The count drops only when the slot was occupied, so resetting the same index
                // twice cannot push nowCount below the real number of filled slots.
                if (!string.IsNullOrEmpty(ipList[index]))
                {
                    ipList[index] = string.Empty;
                    nowCount--;
                }
            }
        }

        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // Copies the native device record that the discovery callback points to.
            NETDEV_DISCOVERY_DEVINFO_S proc = (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
            // Only devices whose serial number field has exactly 20 elements are recorded.
            if (proc.szDevSerailNum.Count() == 20)
            {
                string ip = proc.szDevAddr;
                if (!string.IsNullOrEmpty(ip))
                {
                    FindEmptyAndSet(ip);
                }
            }
        }

        public void Ping(int index)
        {
            if (!string.IsNullOrEmpty(ipList[index]))
            {
                // The ping uses a 500 timeout. A device that does not answer gives up its slot, so
                // a later discovery can take it.
                if (!PingHelper.PingTest(ipList[index], 500))
                {
                    Reset(index);
                }
            }
            // Sleeps one second on every call, whether or not a ping was sent, which paces callers
            // that poll in a loop.
            Thread.Sleep(1000);
        }
    }
}
