/*
 * Generic result wrapper that starts as a failure with an empty ErrorInfo. SetData marks success
 * and stores the payload, and SetError marks failure and stores the message.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public class SResultModel<T>
    {
        /// <summary>
        /// 执行结果
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="data"></param>
        public void SetData(T data)
        {
            this.Result = true;
            this.Data = data;
        }
        /// <summary>
        /// 异常信息
        /// </summary>
        public string ErrorInfo { get; set; }
        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="errorInfo"></param>
        public void SetError(string errorInfo)
        {
            // Neither setter clears the other's field: SetError keeps any earlier Data, SetData
            // keeps any earlier ErrorInfo, and neither touches Message.
            this.Result = false;
            this.ErrorInfo = errorInfo;
        }
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }
        public string Message { get; set; }
        public SResultModel()
        {
            this.ErrorInfo = string.Empty;
            this.Result = false;
        }
    }
}
