namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// 能力值：设备能力ID与显示名称
    /// </summary>
    public class CabModel
    {
        /// <summary>
        /// Id is the device's own code, except in MeteringCaps, where it is one less than the code.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
