using System;

namespace Torrolor.LANVATRA.Common.Model
{
    /// <summary>
    /// 公共操作执行结果返回信息类
    /// </summary>
    public class ResultCommonModel
    {
        /// <summary>
        /// 操作结果（Result=true为成功，Result=false为失败）
        /// </summary>
        public bool Result { get; private set; }
        /// <summary>
        /// 返回的结果的对象
        /// Result为true时赋值为返回的结果对象
        /// Result为false时赋值为异常对象
        /// </summary>
        public object Data { get; private set; }
        /// <summary>
        /// 操作结果的描述信息
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// 公共操作执行结果返回信息类构造方法
        /// </summary>
        /// <param name="result">执行操作是否成功</param>
        /// <param name="data">成功时返回执行结果对象,异常时返回异常对象</param>
        /// <param name="message">相关操作描述信息</param>
        public ResultCommonModel(bool result, object data, string message)
        {
            // Properties have private setters, so a result cannot change after construction.
            this.Result = result;
            this.Data = data;
            this.Message = message;
        }

        /// <summary>
        /// 公共操作执行结果返回信息类构造方法（只传入是否执行成功送）
        /// </summary>
        public ResultCommonModel(bool result)
        {
            this.Result = result;
            // With only a flag, Data and Message stay null even on failure, so readers of Message
            // must handle null.
            this.Data = null;
            this.Message = null;
        }

        /// <summary>
        /// 公共异常返回信息类构造方法
        /// </summary>
        public ResultCommonModel(Exception ex)
        {
            // Always a failure. The exception goes into Data, so callers can tell failure detail
            // from a success payload by Result alone.
            this.Result = false;
            this.Data = ex;
            // A null ex throws NullReferenceException here, so this constructor needs a non-null
            // exception.
            this.Message = ex.Message;
        }
    }
}
