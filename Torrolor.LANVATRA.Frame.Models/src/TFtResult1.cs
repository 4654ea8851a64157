/*
 * Maps a TFtResult1 row of nineteen fields (fifteen strings and four ints) onto BaseModel's
 * name-based access. The constructor fills DataMap and PrimaryKeyList. BaseModel then uses each
 * name's DataMap type to pick GetString or GetInt when packing, unpacking, cloning and comparing,
 * and the overrides switch on the name to reach the matching property. DataMap, the switch cases
 * and the properties must list the same names with the same types, because a mismatch surfaces
 * only as a KernelException at run time.
 */
namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// TFtResult1表的Model, 由GenDataModel.exe此文件生成，如有需要请直接修改生成工具的模板
    /// </summary>
    public class TFtResult1 : BaseModel
    {
        public TFtResult1()
        {
            // RESULT1_ID alone is the key. After UnpackValue("RESULT1_ID:r1;RESULT:1;"),
            // PrimaryKey is "RESULT1_ID:r1;" and RESULT is 1.
            PrimaryKeyList.Clear();
            PrimaryKeyList.Add("RESULT1_ID");
            
            DataMap.Clear();
            DataMap.Add("RESULT1_ID", typeof(string));
            DataMap.Add("ATE_NAME", typeof(string));
            DataMap.Add("SERIAL_NUMBER", typeof(string));
            DataMap.Add("WORK_ORDER", typeof(string));
            // Times are kept as text. UnpackValue splits each part at the first colon only, so
            // "START_TIME:12:30:05;" stores "12:30:05".
            DataMap.Add("START_TIME", typeof(string));
            DataMap.Add("STOP_TIME", typeof(string));
            // The four int fields (RESULT, WORKING_PROCEDURE, IS_BOARD, TR_STATE) go through
            // int.TryParse in SetValue, so text such as "RESULT:x;" keeps the old value instead of
            // throwing.
            DataMap.Add("RESULT", typeof(int));
            DataMap.Add("OPR_ID", typeof(string));
            DataMap.Add("PRODUCT_LINE", typeof(string));
            DataMap.Add("PRODUCT", typeof(string));
            DataMap.Add("TPS_NAME", typeof(string));
            DataMap.Add("TPS_FLAG", typeof(string));
            DataMap.Add("TPS_DESC", typeof(string));
            DataMap.Add("TPS_VER", typeof(string));
            DataMap.Add("WORKING_PROCEDURE", typeof(int));
            DataMap.Add("IS_BOARD", typeof(int));
            DataMap.Add("TR_STATE", typeof(int));
            DataMap.Add("UUT_NAME", typeof(string));
            DataMap.Add("UUT_VER", typeof(string));
            
            TableName = "TFtResult1";
        }
        
        /// <summary>
        /// The properties hold the row values directly; BaseModel reads and writes them only by
        /// name, through the overrides below.
        /// </summary>
        public string RESULT1_ID { get; set; }
        public string ATE_NAME { get; set; }
        public string SERIAL_NUMBER { get; set; }
        public string WORK_ORDER { get; set; }
        public string START_TIME { get; set; }
        public string STOP_TIME { get; set; }
        /// <summary>
        /// An unset int packs as 0 while an unset string packs as an empty value, so packed text
        /// cannot tell these apart from an explicit 0 or empty text.
        /// </summary>
        public int RESULT { get; set; }
        public string OPR_ID { get; set; }
        public string PRODUCT_LINE { get; set; }
        public string PRODUCT { get; set; }
        public string TPS_NAME { get; set; }
        public string TPS_FLAG { get; set; }
        public string TPS_DESC { get; set; }
        public string TPS_VER { get; set; }
        public int WORKING_PROCEDURE { get; set; }
        public int IS_BOARD { get; set; }
        public int TR_STATE { get; set; }
        public string UUT_NAME { get; set; }
        public string UUT_VER { get; set; }

        /// <summary>
        /// No field is double, so BaseModel's type dispatch never calls this or SetDouble; a direct
        /// call throws for any key.
        /// </summary>
        public override double GetDouble(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        /// <summary>
        /// Serves only the four names typed int in DataMap. A string field name such as ATE_NAME
        /// throws here even though the model has that field.
        /// </summary>
        public override int GetInt(string key)
        {
            switch (key)
            {
                case "RESULT": 
                    return RESULT;
                case "WORKING_PROCEDURE": 
                    return WORKING_PROCEDURE;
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
        /// Case-sensitive match on the fifteen string names. An unset field returns null, which
        /// CompareTo treats as equal to another null.
        /// </summary>
        public override string GetString(string key)
        {
            switch (key)
            {
                case "RESULT1_ID": 
                    return RESULT1_ID;
                case "ATE_NAME": 
                    return ATE_NAME;
                case "SERIAL_NUMBER": 
                    return SERIAL_NUMBER;
                case "WORK_ORDER": 
                    return WORK_ORDER;
                case "START_TIME": 
                    return START_TIME;
                case "STOP_TIME": 
                    return STOP_TIME;
                case "OPR_ID": 
                    return OPR_ID;
                case "PRODUCT_LINE": 
                    return PRODUCT_LINE;
                case "PRODUCT": 
                    return PRODUCT;
                case "TPS_NAME": 
                    return TPS_NAME;
                case "TPS_FLAG": 
                    return TPS_FLAG;
                case "TPS_DESC": 
                    return TPS_DESC;
                case "TPS_VER": 
                    return TPS_VER;
                case "UUT_NAME": 
                    return UUT_NAME;
                case "UUT_VER": 
                    return UUT_VER;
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
        /// BaseModel.SetValue calls this only after int.TryParse succeeds, so the switch must cover
        /// every int name in DataMap.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            switch (key)
            {
                case "RESULT": 
                    RESULT = value;
                    break;
                case "WORKING_PROCEDURE": 
                    WORKING_PROCEDURE = value;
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
        /// Stores null or empty text as given. Clone can pass null here, while UnpackValue drops
        /// null before calling.
        /// </summary>
        public override void SetString(string key, string value)
        {
            switch (key)
            {
                case "RESULT1_ID": 
                    RESULT1_ID = value;
                    break;
                case "ATE_NAME": 
                    ATE_NAME = value;
                    break;
                case "SERIAL_NUMBER": 
                    SERIAL_NUMBER = value;
                    break;
                case "WORK_ORDER": 
                    WORK_ORDER = value;
                    break;
                case "START_TIME": 
                    START_TIME = value;
                    break;
                case "STOP_TIME": 
                    STOP_TIME = value;
                    break;
                case "OPR_ID": 
                    OPR_ID = value;
                    break;
                case "PRODUCT_LINE": 
                    PRODUCT_LINE = value;
                    break;
                case "PRODUCT": 
                    PRODUCT = value;
                    break;
                case "TPS_NAME": 
                    TPS_NAME = value;
                    break;
                case "TPS_FLAG": 
                    TPS_FLAG = value;
                    break;
                case "TPS_DESC": 
                    TPS_DESC = value;
                    break;
                case "TPS_VER": 
                    TPS_VER = value;
                    break;
                case "UUT_NAME": 
                    UUT_NAME = value;
                    break;
                case "UUT_VER": 
                    UUT_VER = value;
                    break;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }
        
    }
}
