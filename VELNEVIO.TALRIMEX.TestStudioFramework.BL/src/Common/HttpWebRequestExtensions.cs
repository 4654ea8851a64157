using System;
using System.IO;
using System.Net;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// HttpWebRequest 的请求流获取（带超时）
    /// </summary>
    internal static class HttpWebRequestExtensions
    {
        /// <summary>
        /// 在给定毫秒内取得请求流，超时则中止请求并抛出 WebException(Timeout)
        /// </summary>
        public static Stream GetRequestStreamWithTimeout(this HttpWebRequest request, int millisecondsTimeout)
        {
            // The caller's thread blocks until the stream is ready or the timeout passes.
            IAsyncResult asyncResult = request.BeginGetRequestStream(null, null);
            if (!asyncResult.AsyncWaitHandle.WaitOne(millisecondsTimeout))
            {
                // Abort cancels the pending request so it does not complete after the timeout
                // exception.
                request.Abort();
                throw new WebException("获取请求流超时", WebExceptionStatus.Timeout);
            }
            return request.EndGetRequestStream(asyncResult);
        }
    }
}
