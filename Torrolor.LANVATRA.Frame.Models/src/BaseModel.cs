using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 所有TableWithXmlCache,TableWithJsonCache中的Model都继承这个基类
    /// 里面可根据业务的不同扩充相关API
    /// </summary>
    public abstract class BaseModel:IComparable<BaseModel>
    {
        /// <summary>
        /// Subclass constructors run after this one and clear then refill both collections, so the
        /// order in which they add keys is the order the fields get packed.
        /// </summary>
        public BaseModel()
        {
            DataMap = new Dictionary<string, Type>();
            PrimaryKeyList = new List<string>();
        }

        #region Protected Property
        /// <summary>
        /// 继承后，必须初始化基类的 TableName，否则无法工作
        /// </summary>
        public string TableName { get; protected set; }        
        /// <summary>
        /// 组成主键的字段列表
        /// </summary>
        public List<string> PrimaryKeyList { get; private set; }
        #endregion

        #region Public Property
        /// <summary>
        /// Model各字段的拼接，用分号连接，相当与model的主键
        /// </summary>
        public string PrimaryKey { get; private set; }
        /// <summary>
        /// 当使用LocalWriteRemoteRead,RemoteWriteLocalRead,LocalWrite,RemoteWrite时
        /// UpdateType的状态来决定优先使用的类型
        /// </summary>
        public UpdateType UpdateType { get; set; }
        /// <summary>
        /// Model字段和数据类型的映射
        /// </summary>
        public Dictionary<string, Type> DataMap { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// 将以 分割的字符串解包到Model类中
        /// </summary>
        /// <param name="itemKeys">指定解包的主键，如果没有指定则全部解包</param>
        /// <param name="stringPacker">字段名:值; ex:gobd_id:aaa1;gobd_shortname:bbbb</param>
        public void UnpackValue(string stringPacker, List<string> itemKeys)
        {
            // 获取指定的主键列
            Dictionary<string, Type> targetDic = new Dictionary<string, Type>();
            // A null or empty key list means every field in DataMap is a target. Only fields in the
            // target set are set from the text.
            if (itemKeys == null || itemKeys.Count==0)
                targetDic = DataMap;
            else
            {
                foreach (var item in itemKeys)
                {
                    if(!targetDic.ContainsKey(item))
                    {
                        // Throws KeyNotFoundException when a requested key is not in DataMap.
                        targetDic.Add(item, DataMap[item]);
                    }
                }
            }
            // 去掉最后分割符
            stringPacker = stringPacker.Remove(stringPacker.Length - 1);
            // Input must end with ';' because one trailing character is removed first. For example
            // "key:a;Value:b;" splits into "key:a" and "Value:b". An empty string throws, since
            // Remove(-1) is out of range.
            foreach (var item in stringPacker.Split(';'))
            {
                // A value that contains ':' keeps everything after the first colon. A part with no
                // ':' throws IndexOutOfRangeException.
                var data = item.Split(new char[] { ':' }, 2);
                // Keys not found in DataMap are ignored by SetValue. Int or double text that does
                // not parse leaves the field unchanged.
                if (targetDic.ContainsKey(data[0]))
                    SetValue(data[0], data[1]);
            }
            // The primary key is rebuilt after all fields are set, so it reflects the new values.
            UpdatePrimaryKey();
        }

        /// <summary>
        /// 将指定格式字符串解包到DataModel中
        /// </summary>
        /// <param name="stringPacker">字段名:值; ex:gobd_id:aaa1;gobd_shortname:bbbb</param>
        public void UnpackValue(string stringPacker)
        {
            // An empty list means all fields are unpacked.
            UnpackValue(stringPacker, new List<string>());
        }

        /// <summary>
        /// 将另外一个Model中的所有数据解包到自己的Model中
        /// </summary>
        /// <param name="unpacker">解包数据的来源数据Model</param>
        public void UnpackValue(BaseModel unpacker)
        {
            // An empty list makes the overload below copy every key of the
            // source.
            UnpackValue(unpacker, new List<string>());
        }

        /// <summary>
        /// 将另外一个Model中指定的数据解包到自己的Model中
        /// </summary>
        /// <param name="unpacker">解包数据的来源数据Model</param>
        /// <param name="itemKeys">指定解包的主键，如果没有指定则全部解包</param>
        public void UnpackValue(BaseModel unpacker, List<string> itemKeys)
        {
            // Iterates the given keys, or all of the source's keys when none are given. A key that
            // this model lacks is skipped in SetValue, and
            // a null string value is not copied, so the old value stays.
            foreach (var item in (itemKeys == null || itemKeys.Count == 0) ? unpacker.DataMap.Keys.ToList() : itemKeys)
            {
                this.SetValue(item, unpacker.GetValue(item));
            }
            // The primary key is rebuilt after the copy.
            UpdatePrimaryKey();
        }

        /// <summary>
        ///  重写 获取拼装所有字段 的字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // All fields are packed in DataMap order, for example "key:a;Value:b;".
            return ConcatenateValueToString(DataMap.Keys.ToList());
        }

        /// <summary>
        /// 根据需要返回指定的字段，以;分隔 组成字符串返回
        /// </summary>
        /// <param name="fliterList">需要返回的字段 名称列表</param>
        /// <returns></returns>
        public string ConcatenateValueToString(List<string> fliterList)
        {
            // Duplicate names in the filter list are packed once. A name not in DataMap throws
            // KeyNotFoundException.
            Dictionary<string, Type> splitDataMap = new Dictionary<string, Type>();
            foreach (var item in fliterList)
            {
                if (!splitDataMap.ContainsKey(item))
                {
                    splitDataMap.Add(item, DataMap[item]);
                }
            }

            string str = string.Empty;
            foreach (var item in splitDataMap.Keys)
            {
                string strItem = string.Empty;
                // Types other than string, int and double are written with an empty value, for
                // example "X:;".
                if (splitDataMap[item] == Type.GetType("System.String"))
                {
                    strItem = GetString(item);
                }
                else if (splitDataMap[item] == Type.GetType("System.Int32"))
                {
                    strItem = GetInt(item).ToString();
                }
                else if (splitDataMap[item] == Type.GetType("System.Double"))
                {
                    // double.ToString uses the current culture. Under a culture with ',' decimals,
                    // 1.5 is written as "1,5".
                    strItem = GetDouble(item).ToString();
                }
                // A null string is written as an empty value. Values that contain ';' break
                // unpacking later.
                str += string.Format("{0}:{1};", item, strItem);
            }
            return str;
        }
        
        /// <summary>
        /// 更新Model主键
        /// </summary>
        public void UpdatePrimaryKey()
        {
            // Primary key text uses the same "name:value;" form, for example "RESULT1_ID:abc;".
            // With an empty PrimaryKeyList it becomes "".
            PrimaryKey = ConcatenateValueToString(PrimaryKeyList);
        }        
        
        /// <summary>
        /// 根据Key获取Model中对应的value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetValue(string key)
        {
            object result = null;
            Type type = typeof(string);
            // An unknown key returns null.
            if (DataMap.TryGetValue(key, out type))
            {
                if (type == typeof(string))
                {
                    result = GetString(key);
                }
                else if (type == typeof(int))
                {
                    result = GetInt(key);
                }
                else if (type == typeof(double))
                {
                    result = GetDouble(key);
                }
            }            
            return result;
        }
        
        /// <summary>
        /// 根据Key给Model中的值进行赋值
        /// </summary>
        /// <param name="key">Model中的key</param>
        /// <param name="value">赋值</param>
        public void SetValue(string key, object value)
        {
            // A null value is ignored, so unpacking can never clear a field to null.
            if (value == null)
                return;
            Type type = typeof(string);
            // An unknown key is ignored without an error.
            if (DataMap.TryGetValue(key, out type))
            {
                if (type == typeof(string))
                {
                    SetString(key, value.ToString());
                    return;
                }
                else if (type == typeof(int))
                {
                    int result;
                    // A value that fails to parse is silently dropped and the field keeps its old
                    // value.
                    if (int.TryParse(value.ToString(), out result))
                    {
                        SetInt(key, int.Parse(value.ToString()));
                        return;
                    }
                }
                else if (type == typeof(double))
                {
                    double result;
                    // Parsing uses the current culture, the same as packing, so text packed under
                    // one culture may not parse under another.
                    if (double.TryParse(value.ToString(), out result))
                    {
                        SetDouble(key, double.Parse(value.ToString()));
                    }
                }
            }            
        }

        /// <summary>
        /// 克隆当前Model的数据到一个新的Model实例中
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <returns></returns>
        public TModel Clone<TModel>() where TModel :BaseModel,new()
        {
            // Only fields present in both models and typed by this model's DataMap are copied.
            // PrimaryKey is rebuilt on the new instance after the copy.
            var result = new TModel() { UpdateType = this.UpdateType };
            TModel cloneResult = result;
            foreach (var item in DataMap.Keys)
            {
                // 如果childModel中包含此key并且类型正确，则赋值
                Type type;
                // The field type comes from this model. If the target declares the same key with
                // another type, its setter throws.
                if (cloneResult.DataMap.ContainsKey(item) && DataMap.TryGetValue(item, out type))
                {
                    if (type == typeof(string))
                    {
                        cloneResult.SetString(item, this.GetString(item));
                    }
                    else if (type == typeof(int))
                    {
                        cloneResult.SetInt(item, this.GetInt(item));
                    }
                    else if (type == typeof(double))
                    {
                        cloneResult.SetDouble(item, this.GetDouble(item));
                    }
                }
            }
            cloneResult.UpdatePrimaryKey();
            return cloneResult;
        }

        /// <summary>
        /// 根据DataModel的各个字段，判断两个DataModel是否相同，
        /// 如果相同返回1,不同返回-1
        /// </summary>
        /// <param name="model"></param>
        /// <returns>如果相同返回1,不同返回-1</returns>
        public int CompareTo(BaseModel model)
        {
            // The result is 1 for equal and -1 otherwise, never 0. This does not fit the usual
            // ordering contract, so sorting with it is not meaningful.
            foreach (var item in DataMap.Keys)
            {
                Type type;
                // Only this model's keys are checked. Extra fields in the other model do not
                // affect the result.
                if (model.DataMap.ContainsKey(item) && DataMap.TryGetValue(item, out type))
                {
                    if (type == typeof(string))
                    {
                        // 当两个model的string属性都为null，它们是相等的
                        // 或者当有一个不为null时，判断它们的字符串的值是否相等
                        if (model.GetString(item) == null && GetString(item) == null
                            || string.Equals(model.GetString(item), GetString(item)))
                            continue;
                        else
                            return -1;
                    }
                    else if ((type == typeof(int) && model.GetInt(item) == GetInt(item))
                        || (type == typeof(double) && model.GetDouble(item) == GetDouble(item)))
                        continue;
                    else
                        return -1;
                }
                else
                    return -1;
            }
            // 1 means every field matched.
            return 1;
        }
        #endregion

        #region abstract Methods
        /// <summary>
        /// Each implementation must handle every DataMap key of that type and throw for anything
        /// else. The base class routes calls by the type in DataMap.
        /// </summary>
        public abstract string GetString(string key);
        public abstract void SetString(string key, string value);

        public abstract int GetInt(string key);
        public abstract void SetInt(string key, int value);

        public abstract double GetDouble(string key);
        public abstract void SetDouble(string key, double value);
        #endregion
    }
}
