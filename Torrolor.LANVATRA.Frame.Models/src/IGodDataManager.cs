namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 全局变量管理接口
    /// </summary>
    public interface IGodDataManager
    {
        /// <summary>
        /// 存储全局变量
        /// </summary>
        void StoreGodData<TModel>(string tableName, string key, TModel value);

        /// <summary>
        /// 获取全局变量
        /// </summary>
        TModel FetchGodData<TModel>(string tableName, string key);

        /// <summary>
        /// 检查全局变量
        /// </summary>
        bool CheckGodData(string tableName, string key);
    }
}
