/*
 * Outer wrapper that holds a single Response<T> under its Response property.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class ResponseRoot<T>where T: class
    {
        public Response<T> Response { get; set; }
    }
}
