/*
 * Keeps one MagnetID and uses it as the key whenever GlobalInstance is read: the Global comes from
 * InjectHelper at each read, and none is cached here.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement
{
    /// <summary>
    /// 公共的环境处理
    /// </summary>
    public class FunctionHelper
    {
        /// <summary>
        /// The ID is stored as given, with no null or empty check, and keys every later Global
        /// lookup.
        /// </summary>
        public FunctionHelper(string magnetId)
        {
            MagnetID = magnetId;
        }

        /// <summary>
        /// 每个功能模块间应共享的变量
        /// </summary>
        public Global GlobalInstance => Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Global>(MagnetID);

        private object environmentLock = new object();


        /// <summary>
        /// 得到当前的ID
        /// </summary>
        public string MagnetID { get; private set; }
    }

}
