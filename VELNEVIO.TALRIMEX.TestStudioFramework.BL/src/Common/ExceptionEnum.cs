/*
 * Supplies localized message texts for the framework's failure kinds, ranging from test failures
 * and user cancellation to connection, matching and file errors. Each public field is filled by
 * ResourceHelper.GetStringResource when an instance is constructed. The key is this class's full
 * name plus the part of the field name after "ExceptionEnum_", e.g. ExceptionEnum_PING_FAIL reads
 * "...ExceptionEnum.PING_FAIL". The fields are plain public strings, so a caller that assigns one
 * changes the text for every later reader of that instance.
 */
using Torrolor.LANVATRA.Frame.Utility;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// Resource lookups happen once, in the field initializers, when an instance is created;
    /// reading a field afterwards returns the stored text and does not query the resources again.
    /// </summary>
    public class ExceptionEnum:Singleton<ExceptionEnum>
    {
        /// <summary>
        /// 测试项测试失败异常
        /// </summary>
        public string ExceptionEnum_TEST_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.TEST_FAIL");
        /// <summary>
        /// 父系测试项测试失败异常
        /// </summary>
        public string ExceptionEnum_PARENT_TEST_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.PARENT_TEST_FAIL");
        /// <summary>
        /// 用户终止自动化测试异常
        /// </summary>
        public string ExceptionEnum_USER_CANCEL_TEST = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.USER_CANCEL_TEST");
        /// <summary>
        /// 系统异常
        /// </summary>
        public string ExceptionEnum_SYSTEM_ABNORMAL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.SYSTEM_ABNORMAL");
        /// <summary>
        /// ping 异常
        /// </summary>
        public string ExceptionEnum_PING_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.PING_FAIL");
        /// <summary>
        /// 登录超时
        /// </summary>
        public string ExceptionEnum_TELNET_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.TELNET_FAIL");
        /// <summary>
        /// 发送命令超时
        /// </summary>
        public string ExceptionEnum_SEND_TIMEOUT = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.SEND_TIMEOUT");
        /// <summary>
        /// 等待回显超时
        /// </summary>
        public string ExceptionEnum_KEY_WAIT_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.KEY_WAIT_FAIL");
        /// <summary>
        /// 设备无响应
        /// </summary>
        public string ExceptionEnum_CMD_NO_RESPONSE = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.CMD_NO_RESPONSE");
        /// <summary>
        /// 表达式匹配失败
        /// </summary>
        public string ExceptionEnum_REGEX_MATCH_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.REGEX_MATCH_FAIL");
        /// <summary>
        /// 关键字匹配失败
        /// </summary>
        public string ExceptionEnum_KEY_MATCH_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.KEY_MATCH_FAIL");
        /// <summary>
        /// 结果超出范围
        /// </summary>
        public string ExceptionEnum_RESULT_OUT_RANGE = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.RESULT_OUT_RANGE");
        /// <summary>
        /// 创建失败 
        /// </summary>
        public string ExceptionEnum_CREATE_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.CREATE_FAIL");
        /// <summary>
        /// 写入失败
        /// </summary>
        public string ExceptionEnum_WRITE_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.WRITE_FAIL");
        /// <summary>
        /// 打开失败
        /// </summary>      
        public string ExceptionEnum_OPEN_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.OPEN_FAIL");
        /// <summary>
        /// 删除失败
        /// </summary>
        public string ExceptionEnum_DELETE_FAIL = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum.DELETE_FAIL");
    }
}
