/*
 * Maps a TFtResult3 row of nine fields (six strings and three ints) onto BaseModel's name-based
 * access; it is keyed by RESULT3_ID and also carries RESULT1_ID and RESULT2_ID. The constructor
 * registers names and types, and the switch overrides connect each name to its property. BaseModel
 * picks which override to call from the DataMap type.
 */
namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// TFtResult3表的Model, 由GenDataModel.exe此文件生成，如有需要请直接修改生成工具的模板
    /// </summary>
    public class TFtResult3 : BaseModel
    {
        public TFtResult3()
        {
            // PrimaryKey uses RESULT3_ID only, so two rows with the same RESULT3_ID but different
            // RESULT2_ID share a key, e.g. both "RESULT3_ID:t1;".
            PrimaryKeyList.Clear();
            PrimaryKeyList.Add("RESULT3_ID");
            
            DataMap.Clear();
            // UnpackValue(tft2) from a TFtResult2 walks that model's fourteen names, and SetValue
            // skips the seven this map lacks. That copies RESULT1_ID, RESULT2_ID, RESULT,
            // RESULT_DESC, SERIAL_NUMBER, IS_BOARD and TR_STATE, except null strings, which leave
            // the current value.
            DataMap.Add("RESULT1_ID", typeof(string));
            DataMap.Add("RESULT2_ID", typeof(string));
            DataMap.Add("RESULT3_ID", typeof(string));
            DataMap.Add("RESULT3_NAME", typeof(string));
            DataMap.Add("RESULT", typeof(int));
            DataMap.Add("SERIAL_NUMBER", typeof(string));
            DataMap.Add("RESULT_DESC", typeof(string));
            DataMap.Add("IS_BOARD", typeof(int));
            DataMap.Add("TR_STATE", typeof(int));
            
            TableName = "TFtResult3";
        }
        
        public string RESULT1_ID { get; set; }
        public string RESULT2_ID { get; set; }
        public string RESULT3_ID { get; set; }
        public string RESULT3_NAME { get; set; }
        public int RESULT { get; set; }
        public string SERIAL_NUMBER { get; set; }
        public string RESULT_DESC { get; set; }
        public int IS_BOARD { get; set; }
        public int TR_STATE { get; set; }

        /// <summary>
        /// No double fields exist, so only a direct call reaches this or SetDouble, and it always
        /// throws.
        /// </summary>
        public override double GetDouble(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        /// <summary>
        /// Covers RESULT, IS_BOARD and TR_STATE, the three int names in DataMap; other names throw.
        /// </summary>
        public override int GetInt(string key)
        {
            switch (key)
            {
                case "RESULT": 
                    return RESULT;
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
        /// Covers the six string names. An unset one returns null, which ToString writes as an
        /// empty value.
        /// </summary>
        public override string GetString(string key)
        {
            switch (key)
            {
                case "RESULT1_ID": 
                    return RESULT1_ID;
                case "RESULT2_ID": 
                    return RESULT2_ID;
                case "RESULT3_ID": 
                    return RESULT3_ID;
                case "RESULT3_NAME": 
                    return RESULT3_NAME;
                case "SERIAL_NUMBER": 
                    return SERIAL_NUMBER;
                case "RESULT_DESC": 
                    return RESULT_DESC;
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
        /// Called from BaseModel with a value that already passed int.TryParse, or from Clone with
        /// the source model's int.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            switch (key)
            {
                case "RESULT": 
                    RESULT = value;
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
        /// A string name missing from this switch makes UnpackValue or Clone throw KernelException
        /// for that name.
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
                case "RESULT3_ID": 
                    RESULT3_ID = value;
                    break;
                case "RESULT3_NAME": 
                    RESULT3_NAME = value;
                    break;
                case "SERIAL_NUMBER": 
                    SERIAL_NUMBER = value;
                    break;
                case "RESULT_DESC": 
                    RESULT_DESC = value;
                    break;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }
        
    }
}
