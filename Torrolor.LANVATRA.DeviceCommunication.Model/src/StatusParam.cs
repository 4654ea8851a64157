namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    /// <summary>
    /// Groups status values read from a device; only the absolute zoom is carried, as a PTZAbsZoom
    /// object that may be null when nothing was read.
    /// </summary>
    public class StatusParam
    {
       /// <summary>
       /// PTZAbsZoom is both the property name and its type, so inside this class the bare name
       /// refers to the property, not the type.
       /// </summary>
       public PTZAbsZoom PTZAbsZoom { set; get; }
    }
    /// <summary>
    /// 镜头准焦位置
    /// </summary>
    public class PTZAbsZoomFocusPos
    {
        /// <summary>
        /// 准焦位置焦距
        /// </summary>
        public int Focus { get; set; }
    }
    /// <summary>
    /// Although its sibling PTZAbsZoomFocusPos holds a Focus value, this type holds a Zoom value
    /// under the same focus-position wording, so the two are not interchangeable.
    /// </summary>
    public class PTZAbsZoomFocusClearPos
    {
        /// <summary>
        /// 准焦位置焦距
        /// </summary>
        public int Zoom { get; set; }
    }

    /// <summary>
    /// 授权配额信息
    /// </summary>
    public class AuthoServerQuoto
    {
        /// <summary>
        /// 唯一标识码
        /// </summary>
        public string UDID { get; set; }
        /// <summary>
        /// 设备编码
        /// </summary>
        public string DeviceCode { get; set; }
        /// <summary>
        /// 配额总数
        /// </summary>
        public int TotalNum { get; set; }
        /// <summary>
        /// 配额余额
        /// </summary>
        public int LeftNum { get; set; }
    }
    /// <summary>
    /// 授权服务器公钥
    /// </summary>
    public class AuthServerRSAInfo
    {
        /// <summary>
        /// 公钥E
        /// </summary>
        public string RSAPublicKeyE { get; set; }
        /// <summary>
        /// 公钥N
        /// </summary>
        public string RSAPublicKeyN { get; set; }
    }

    /// <summary>
    /// 摄像机授权信息读写
    /// </summary>
    public class ModuleAuthData
    {
        /// <summary>
        /// AP通过SDK随机生成的模拟数据，使用RSA公钥加密后携带给AH
        /// </summary>
        public string DeviceData { get; set; }
        /// <summary>
        /// 加密模块加密SN得到的N公钥
        /// </summary>
        public RSAPublicKey RSAPublicKey { get; set; }
    }
    /// <summary>
    /// RSA 公钥
    /// </summary>
    public class RSAPublicKey
    {
        /// <summary>
        /// 公钥E
        /// </summary>
        public string RSAPublicKeyE { get; set; }
        /// <summary>
        /// 公钥N
        /// </summary>
        public string RSAPublicKeyN { get; set; }
    }
    /// <summary>
    /// 签名信息

    /// </summary>
    public class AuthServerLicense
    {
        /// <summary>
        /// 唯一标识码
        /// </summary>
        public string UDID { get; set; }
        /// <summary>
        /// 签名内符void* 返回
        /// </summary>
        public string License { get; set; }
    }
}
