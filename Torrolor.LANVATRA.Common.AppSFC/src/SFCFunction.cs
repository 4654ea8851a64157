using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Torrolor.LANVATRA.Common.Interface;
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.Common.AppSFC
{
    public class SFCFunction: ISFCFunction
    {
        private bool hasInit = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appName">App name. For example: UCA3H_Server</param>
        /// <param name="basicDir">Default directory</param>
        public SFCFunction(string appName, string basicDir = "C:\\Windows\\Torrolor_APP_DB\\")
        {
            this.BasicDir = basicDir;
            this.AppName = appName;
        }

        /// <summary>
        /// Default directory
        /// </summary>
        public string BasicDir
        {
            get;
            private set;
        }

        /// <summary>
        /// App name
        /// </summary>
        public string AppName
        {
            get;
            private set;
        }

        /// <summary>
        /// XML file path
        /// </summary>
        public string SFCFilePath
        {
            get
            {
                // BasicDir and AppName are joined with no separator, so BasicDir must end with a
                // backslash: "C:\Dir\" with "App" gives "C:\Dir\App".
                return string.Format("{0}{1}", this.BasicDir, this.AppName);
            }
        }

        /// <summary>
        /// Init.
        /// </summary>
        /// <returns>Result</returns>
        private ResultCommonModel Init()
        {
            try 
            {
                Action<string> CreateDir = (dirName) =>
                    {
                        if (!Directory.Exists(dirName))
                        {
                            Directory.CreateDirectory(dirName);
                        }
                    };

                // Create directory if it doesn't exist.
                CreateDir(this.BasicDir);
                CreateDir(this.SFCFilePath);
            } 
            catch (Exception ex)
            {
                // The flag stays false on failure, so the next CreateXML call tries Init again.
                hasInit = false;

                return new ResultCommonModel(ex);
            }

            // The flag is only set once both directories exist, so later calls skip the directory
            // checks.
            hasInit = true;

            return new ResultCommonModel(true);
        }

        /// <summary>
        /// Create XML file.
        /// </summary>
        /// <param name="basicInfo">Input infomation</param>
        /// <param name="xmlSavePath">XML file path</param>
        /// <returns>Result</returns>
        public ResultCommonModel CreateXML(SFCFunctionInputModel basicInfo, string xmlSavePath)
        {
            try
            {
                // Init runs lazily on the first save rather than in the constructor.
                if (!hasInit)
                {
                    Init();
                }

                List<object> list = new List<object>();

                #region Add basic information.

                list.Add(new XElement("BARCODE", basicInfo.Barcode));
                list.Add(new XElement("TASKCODE", basicInfo.Taskcode));
                // The test date is the local time of this machine, stamped when the file is built,
                // not taken from the input.
                list.Add(new XElement("TESTDATE", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                // TSP and PROJECT both carry the project value.
                list.Add(new XElement("TSP", basicInfo.Project));
                list.Add(new XElement("PROJECT", basicInfo.Project));
                // The bool is written as "true" or "false" in lowercase.
                list.Add(new XElement("ISOK", basicInfo.IsOK));
                list.Add(new XElement("RESULTINFO", basicInfo.ResultInfo));

                #endregion


                #region Add extended information.

                foreach (var item in basicInfo.AppendList)
                {
                    // Each key becomes an element name, so it must be a valid XML name. An invalid
                    // key throws, and the catch below turns that into a failed result with no file
                    // written.
                    list.Add(new XElement(item.Key, item.Value));
                }

                #endregion


                #region Create XML

                XDocument doc = new XDocument
                (
                    new XDeclaration("1.0", "utf-8", "yes"),

                    new XElement("ROOT", list.ToArray())
                );

                #endregion


                #region Save XML file.

                // An existing file at this path is overwritten.
                doc.Save(xmlSavePath);

                #endregion
            }
            catch (Exception ex)
            {
                return new ResultCommonModel(ex);
            }

            return new ResultCommonModel(true);
        }

        /// <summary>
        /// Create XML file. Generate filename by UUID.
        /// </summary>
        /// <param name="sfcFunctionInputModel">Input information</param>
        /// <returns>Result</returns>
        public ResultCommonModel CreateXML(SFCFunctionInputModel sfcFunctionInputModel)
        {
            // Generate XML filename, the name is generated by UUID.
            return CreateXML(sfcFunctionInputModel, string.Format(@"{0}\{1}.xml", this.SFCFilePath, Guid.NewGuid().ToString()));
        }
    }
}
