using System;
using System.IO;
using Newtonsoft.Json;

namespace Torrolor.LANVATRA.Frame.Utility.Helper
{
    /// <summary>
    /// JSON文件读写。带校验的文件内容为 {"Md5":..., "Data":...}，Md5 为 Data 文本的MD5。
    /// </summary>
    public class JsonFileHelper : Singleton<JsonFileHelper>
    {
        private class ValidatedFile
        {
            public string Md5 { get; set; }

            public string Data { get; set; }
        }

        /// <summary>
        /// 读带校验的文件：(是否成功, 对象, 错误信息)。
        /// validation：核对MD5；decrypt：文件内容先经 SecurityHelper.SDecryptString 解密。
        /// </summary>
        public Tuple<bool, T, string> LoadModelFromFileWithValidation<T>(string path, bool validation = true, bool decrypt = false)
        {
            try
            {
                var text = File.ReadAllText(path);
                // Decryption runs on the whole file text before the envelope is parsed;
                // SDecryptString always throws, so decrypt=true ends in the catch and returns
                // false.
                if (decrypt)
                {
                    text = SecurityHelper.SDecryptString(text);
                }
                var file = text.JsonDeserializeObject<ValidatedFile>();
                // A missing Data field fails as a format error even when validation is off.
                if (file == null || file.Data == null)
                {
                    return new Tuple<bool, T, string>(false, default(T), "文件格式错误");
                }
                // Md5Sum yields lowercase hex; the case-insensitive compare also accepts an
                // uppercase Md5 in the file.
                if (validation && !string.Equals(file.Md5, SecurityHelper.Md5Sum(file.Data), StringComparison.OrdinalIgnoreCase))
                {
                    return new Tuple<bool, T, string>(false, default(T), "文件校验失败");
                }
                return new Tuple<bool, T, string>(true, file.Data.JsonDeserializeObject<T>(), null);
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return new Tuple<bool, T, string>(false, default(T), ex.Message);
            }
        }

        /// <summary>
        /// 写带校验的文件。encrypt 需要对称密钥，本程序没有，传 true 时抛出。
        /// </summary>
        public bool SaveModelToFileWithValidation<T>(string path, T model, bool encrypt = false)
        {
            // Rejected before anything is written, so no file is created or overwritten.
            if (encrypt)
            {
                throw new NotSupportedException("无法加密：对称密钥不可用");
            }
            var data = model.ToJson();
            var file = new ValidatedFile { Md5 = SecurityHelper.Md5Sum(data), Data = data };
            WriteText(path, JsonConvert.SerializeObject(file, Formatting.Indented));
            return true;
        }

        /// <summary>
        /// 读普通JSON文件
        /// </summary>
        public T LoadModelFromFile<T>(string path)
        {
            return File.ReadAllText(path).JsonDeserializeObject<T>();
        }

        /// <summary>
        /// 写普通JSON文件（indented：是否缩进排版）
        /// </summary>
        public void SaveModelToFile<T>(string path, T model, bool indented = false)
        {
            WriteText(path, JsonConvert.SerializeObject(model, indented ? Formatting.Indented : Formatting.None));
        }

        /// <summary>
        /// Creates the target folder first, since File.WriteAllText does not; an existing file is
        /// overwritten.
        /// </summary>
        private static void WriteText(string path, string text)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(path, text);
        }
    }
}
