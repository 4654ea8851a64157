/*
 * Maps the two-field CMGodData row onto BaseModel's name-based access: the constructor registers
 * each field name, its type and the key field, and the overrides route each registered name to its
 * property. BaseModel's UnpackValue, Clone, ToString and CompareTo choose the accessor from the
 * type in DataMap. So every name registered as string must have a case in GetString and SetString,
 * or those calls throw KernelException.
 */
namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// CMGodData表的Model, 由GenDataModel.exe此文件生成，如有需要请直接修改生成工具的模板
    /// </summary>
    public class CMGodData : BaseModel
    {
        public CMGodData()
        {
            // Only "key" forms the primary key, so after UpdatePrimaryKey with Key = "a",
            // PrimaryKey reads "key:a;". The constructor itself leaves PrimaryKey null.
            PrimaryKeyList.Clear();
            PrimaryKeyList.Add("key");
            
            DataMap.Clear();
            DataMap.Add("key", typeof(string));
            DataMap.Add("Value", typeof(string));
            
            TableName = "CMGodData";
        }
        
        /// <summary>
        /// key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// No field is numeric, so BaseModel's type dispatch never routes here, and any direct call
        /// throws.
        /// </summary>
        public override double GetDouble(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        public override int GetInt(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        public override string GetString(string key)
        {
            switch (key)
            {
                case "key": 
                    return Key;
                case "Value": 
                    return Value;
                // Matching is case-sensitive: "Key" with a capital K is not a field name and
                // throws.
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

        public override void SetInt(string key, int value)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
            this.GetType().FullName, key));
        }

        public override void SetString(string key, string value)
        {
            switch (key)
            {
                case "key": 
                    Key = value;
                    break;
                case "Value": 
                    Value = value;
                    break;
                default: 
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】",
                        this.GetType().FullName, key));
            }
        }
        
    }
}
