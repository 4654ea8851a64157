/*
 * Maps a table row with two string columns and one int column onto typed properties, so generic
 * code can read and write them by column name. The constructor registers the primary keys, column
 * types and table name with the base model. The Get and Set overrides then route each column key
 * to its property and throw KernelException for any key they don't handle.
 */
namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 磁铁参数
    /// </summary>
    public class CMMagnetModel : BaseModel
    {
        public CMMagnetModel()
        {
            // The key is the pair of id and title; clearing first ensures no other key column
            // stays in the list.
            this.PrimaryKeyList.Clear();
            this.PrimaryKeyList.Add("magnet_id");
            this.PrimaryKeyList.Add("magnet_title");

            // Each DataMap key must match a case in the Get or Set switch of the same type, e.g.
            // magnet_index is int, so only GetInt and SetInt serve it.
            this.DataMap.Clear();
            this.DataMap.Add("magnet_id", typeof(string));
            this.DataMap.Add("magnet_title", typeof(string));
            this.DataMap.Add("magnet_index", typeof(int));

            this.TableName = "CMMagnetModel";
        }

        public string MagnetId{ get; set; }


        public string MagnetTitle{ get; set; }

        public int MagnetIndex{ get; set; }


        /// <summary>
        /// No column is mapped to double, so every call throws, with a message naming this type and
        /// the key.
        /// </summary>
        public override double GetDouble(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
        }

        public override int GetInt(string key)
        {
            switch (key)
            {
                case "magnet_index":
                    return MagnetIndex;
            }
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
        }

        public override string GetString(string key)
        {
            switch (key)
            {
                case "magnet_id":
                    return MagnetId;
                case "magnet_title":
                    return MagnetTitle;
            }
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
        }

        public override void SetDouble(string key, double value)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
        }

        /// <summary>
        /// Keys are matched case-sensitively, and a string column such as magnet_id throws here
        /// just like an unknown key.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            switch (key)
            {
                case "magnet_index":
                    MagnetIndex = value;
                    break;
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }

        public override void SetString(string key, string value)
        {
            switch (key)
            {
                case "magnet_id":
                    MagnetId = value;
                    break;
                case "magnet_title":
                    MagnetTitle = value;
                    break;
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }
    }
}
