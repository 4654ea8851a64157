/*
 * Maps a TFtResult2 row of fourteen fields (seven strings and seven ints) onto BaseModel's
 * name-based access; it is keyed by RESULT2_ID and also carries RESULT1_ID. The constructor
 * registers names and types, BaseModel picks GetString/SetString or GetInt/SetInt from those
 * types, and the switch overrides reach the properties. Because some names are shared with
 * TFtResult1, Clone<TFtResult1>() from this model copies RESULT1_ID, START_TIME, STOP_TIME,
 * RESULT, SERIAL_NUMBER, IS_BOARD and TR_STATE. The other fields of the new TFtResult1 stay at
 * their defaults.
 */
namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// TFtResult2表的Model, 由GenDataModel.exe此文件生成，如有需要请直接修改生成工具的模板
    /// </summary>
    public class TFtResult2 : BaseModel
    {
        public TFtResult2()
        {
            // Here PrimaryKey comes only from RESULT2_ID, e.g. "RESULT2_ID:s1;". After a clone
            // into TFtResult1, the new key is built from the copied RESULT1_ID instead.
            PrimaryKeyList.Clear();
            PrimaryKeyList.Add("RESULT2_ID");
            
            DataMap.Clear();
            DataMap.Add("RESULT1_ID", typeof(string));
            DataMap.Add("RESULT2_ID", typeof(string));
            DataMap.Add("RESULT2_NAME", typeof(string));
            DataMap.Add("START_TIME", typeof(string));
            DataMap.Add("STOP_TIME", typeof(string));
            DataMap.Add("RESULT", typeof(int));
            DataMap.Add("RESULT_DESC", typeof(string));
            DataMap.Add("IS_VALUE", typeof(int));
            DataMap.Add("TEST_VALUE", typeof(int));
            // TEST_VALUE and the limits are ints, so text such as "UPPER_LIMIT:3.5;" fails
            // int.TryParse in SetValue, and the field keeps its previous value.
            DataMap.Add("UPPER_LIMIT", typeof(int));
            DataMap.Add("LOWER_LIMIT", typeof(int));
            DataMap.Add("SERIAL_NUMBER", typeof(string));
            DataMap.Add("IS_BOARD", typeof(int));
            DataMap.Add("TR_STATE", typeof(int));
            
            TableName = "TFtResult2";
        }
        
        /// <summary>
        /// CompareTo walks this model's names and returns -1 as soon as the other model lacks one.
        /// So a TFtResult2 compared with a TFtResult1 gives -1, and the result is 1 only when every
        /// field is equal.
        /// </summary>
        public string RESULT1_ID { get; set; }
        public string RESULT2_ID { get; set; }
        public string RESULT2_NAME { get; set; }
        public string START_TIME { get; set; }
        public string STOP_TIME { get; set; }
        public int RESULT { get; set; }
        public string RESULT_DESC { get; set; }
        public int IS_VALUE { get; set; }
        public int TEST_VALUE { get; set; }
        public int UPPER_LIMIT { get; set; }
        public int LOWER_LIMIT { get; set; }
        public string SERIAL_NUMBER { get; set; }
        public int IS_BOARD { get; set; }
        public int TR_STATE { get; set; }

        /// <summary>
        /// There are no double fields, so the base type dispatch never reaches this or SetDouble; a
        /// direct call throws.
        /// </summary>
        public override double GetDouble(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        /// <summary>
        /// Lists exactly the seven int names in DataMap; asking for a string field here throws
        /// KernelException.
        /// </summary>
        public override int GetInt(string key)
        {
            switch (key)
            {
                case "RESULT": 
                    return RESULT;
                case "IS_VALUE": 
                    return IS_VALUE;
                case "TEST_VALUE": 
                    return TEST_VALUE;
                case "UPPER_LIMIT": 
                    return UPPER_LIMIT;
                case "LOWER_LIMIT": 
                    return LOWER_LIMIT;
                case "IS_BOARD": 
                    return IS_BOARD;
                case "TR_STATE": 
                    return TR_STATE;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }

        /// <summary>
        /// Returns null for a string field that was never set; ConcatenateValueToString then writes
        /// it as, for example, "RESULT_DESC:;".
        /// </summary>
        public override string GetString(string key)
        {
            switch (key)
            {
                case "RESULT1_ID": 
                    return RESULT1_ID;
                case "RESULT2_ID": 
                    return RESULT2_ID;
                case "RESULT2_NAME": 
                    return RESULT2_NAME;
                case "START_TIME": 
                    return START_TIME;
                case "STOP_TIME": 
                    return STOP_TIME;
                case "RESULT_DESC": 
                    return RESULT_DESC;
                case "SERIAL_NUMBER": 
                    return SERIAL_NUMBER;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }

        public override void SetDouble(string key, double value)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        /// <summary>
        /// Reached from BaseModel only after int.TryParse succeeds, or from Clone with the source
        /// model's int, so the value is already a whole number.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            switch (key)
            {
                case "RESULT": 
                    RESULT = value;
                    break;
                case "IS_VALUE": 
                    IS_VALUE = value;
                    break;
                case "TEST_VALUE": 
                    TEST_VALUE = value;
                    break;
                case "UPPER_LIMIT": 
                    UPPER_LIMIT = value;
                    break;
                case "LOWER_LIMIT": 
                    LOWER_LIMIT = value;
                    break;
                case "IS_BOARD": 
                    IS_BOARD = value;
                    break;
                case "TR_STATE": 
                    TR_STATE = value;
                    break;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }

        /// <summary>
        /// Every string name in DataMap needs a case here, or UnpackValue and Clone throw on that
        /// name. UnpackValue never passes null, but Clone passes null through.
        /// </summary>
        public override void SetString(string key, string value)
        {
            switch (key)
            {
                case "RESULT1_ID": 
                    RESULT1_ID = value;
                    break;
                case "RESULT2_ID": 
                    RESULT2_ID = value;
                    break;
                case "RESULT2_NAME": 
                    RESULT2_NAME = value;
                    break;
                case "START_TIME": 
                    START_TIME = value;
                    break;
                case "STOP_TIME": 
                    STOP_TIME = value;
                    break;
                case "RESULT_DESC": 
                    RESULT_DESC = value;
                    break;
                case "SERIAL_NUMBER": 
                    SERIAL_NUMBER = value;
                    break;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }
        
    }
}
