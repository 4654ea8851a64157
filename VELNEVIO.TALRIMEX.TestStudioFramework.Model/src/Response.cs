/*
 * Generic response envelope with URL, codes, raw text and a typed Data payload of a reference
 * type.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class Response<T> where T : class
    { 
        public string ResponseURL { get; set; }
        public int ResponseCode { get; set; }
        public string ResponseString { get; set; }
        public int StatusCode { get; set; }
        public T Data { get; set; }
    }
}
