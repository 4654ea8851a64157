/*
 * Generic shell that a device JSON reply is deserialized into: callers read Response.StatusCode,
 * treat 0 as success, then take Data or report StatusString.
 */
namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// 接口返回数据解析：LAPI 应答外壳 {"Response":{ResponseURL, CreatedID, StatusCode, StatusString, Data}}
    /// </summary>
    public class Root<T> where T : class
    {
        public Response<T> Response { get; set; }
    }

    public class Response<T> where T : class
    {
        public string ResponseURL { get; set; }
        public int CreatedID { get; set; }
        public int StatusCode { get; set; }
        public string StatusString { get; set; }
        public T Data { get; set; }
    }
}
