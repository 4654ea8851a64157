namespace CommonModuleCustomTool.Plugin.MergeTest.Model
{
    /// <summary>
    /// 执行结果：初始为失败，SetData置为成功
    /// </summary>
    public class SResultModel<T>
    {
        /// <summary>
        /// 执行结果
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// 异常信息
        /// </summary>
        public string ErrorInfo { get; set; } = string.Empty;
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        /// 附加信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Marks success and stores the data; ErrorInfo keeps whatever text it already held.
        /// </summary>
        public void SetData(T data)
        {
            this.Result = true;
            this.Data = data;
        }

        /// <summary>
        /// Marks failure; Data keeps any value set earlier.
        /// </summary>
        public void SetError(string errorInfo)
        {
            this.Result = false;
            this.ErrorInfo = errorInfo;
        }
    }
}
