/*
 * Device record with task, serial, MAC, activation code and hardware info. The dates are kept as
 * strings, and Allocated is an int.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class TDeviceInfo
    {
        public string TaskID { get; set; }

        public string SN { get; set; }

        public string MAC { get; set; }

        public string ActiveCode { get; set; }

        public string HardInfo { get; set; }

        public string ImportDate { get; set; }

        public string AllocatedData { get; set; }

        public int Allocated { get; set; }
    }
}
