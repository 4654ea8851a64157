/*
 * Queries the SFC delegate carried in PlatformInput for a unit's activation code, MAC, lens code
 * and assembly relations, then checks each reply and wraps it in a ResultCommonModel. Each query
 * sends a command name and an argument, lowercases the text reply, and treats a leading "true" as
 * success. It then pulls a field out by regex or by splitting on '@', '|' and ':'. GetLens is the
 * longest path: PartCodeSetGet and PartCodeSingleGet expand the serial number into its assembly
 * tree, GetLensCodeBySN asks for a lens under each part code, and BomClassifier maps the lens code
 * it finds. Raw replies gathered along that path go into SFCSourceInfo, so a result can be traced
 * back to what the SFC returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Common
{
    /// <summary>
    /// Has no fields; each method works only from its arguments, so calls do not depend on one
    /// another's order.
    /// </summary>
    public class SFC : ISFC
    {
        /// <summary>
        /// 获取激活码，并做规则性检验.
        /// </summary>
        /// <param name="atsPlatInput"></param>
        /// <param name="sfcGetActiveCodeInput"></param>
        /// <returns></returns>
        public ResultCommonModel GetActiveCode(PlatformInput atsPlatInput, SFCGetActiveCodeInput sfcGetActiveCodeInput)
        {
            ResultCommonModel result = new ResultCommonModel(true);
            ICommonRule commonRule = new CommonRule();
            // The code below needs all three: SFC for the query, OutputToRun for the failure
            // messages, and UUTID to name the unit in them. A UUTID of 0 is rejected.
            if (atsPlatInput.SFC == null || atsPlatInput.UUTID ==0|| atsPlatInput.OutputToRun == null)
            {
                result = new ResultCommonModel(false, "", "ATSPlatInput入参不正确");
                return result;
            }

            if (String.IsNullOrEmpty(sfcGetActiveCodeInput.SN))
            {
                result = new ResultCommonModel(false, "", "sfcGetActiveCodeInput入参不正确");
                return result;
            }
            // The reply is lowercased before any test, so "TRUE" and "True" both count as success,
            // and the "null" check below also catches "NULL".
            string strRes = atsPlatInput.SFC("ACTIVECODE", sfcGetActiveCodeInput.SN, null).ToString();
            strRes = strRes.ToLower();
            if (strRes.StartsWith("true"))
            {
                IMatchInfo sfc = new MatchInfo();
                // The pattern captures the word after "activecode:" when only spaces separate it
                // from "@"; for the reply "true|activecode: ab12cd @..." the capture is "ab12cd".
                var matchRes = sfc.MatchAndReturnOneResult(strRes, "activecode\\s*:\\s*(\\w+)\\s*@");
                if (!matchRes.Result)
                {
                    atsPlatInput.OutputToRun(string.Format("Fail---UUT{0}的激活码匹配失败\r", atsPlatInput.UUTID), ColorType.Failed);
                    result = new ResultCommonModel(false, "激活码匹配失败", strRes);
                    return result;
                }

                // The SFC can answer with the literal word null in place of a code; that counts as
                // a failure, not as an empty code.
                if (matchRes.Data.ToString().ToString().Equals("null"))
                {
                    atsPlatInput.OutputToRun(string.Format("Fail---UUT{0}的激活码为null\r", atsPlatInput.UUTID), ColorType.Failed);
                    result = new ResultCommonModel(false, "激活码为null", strRes);
                    return result;

                }

                // The rule check runs on an uppercased copy, so "ab12cd" is checked as "AB12CD".
                string strActiveCode = matchRes.Data.ToString().ToUpper().ToString();
                if (!commonRule.GetActiveCodeAvailable(strActiveCode).Result)
                {
                    atsPlatInput.OutputToRun(string.Format("Fail---UUT{0}的激活码规则校验失败\r", atsPlatInput.UUTID), ColorType.Failed);
                    result = new ResultCommonModel(false, "激活码规则校验失败", strRes);
                    return result;
                }
                result = new ResultCommonModel(true, matchRes.Data, strRes);
            }
            else
            {
                // Any reply not starting with "true" ends here, and the raw reply is kept in the
                // result for the caller.
                result = new ResultCommonModel(false, "ACTIVECODE接口返回false", strRes);
            }

            return result;
        }

         
        /// <summary>
        /// 业务：拿Lens编码
        /// </summary>
        /// <param name="atsPlatInput"></param>
        /// <param name="sfcGetLensInput">RelationSNList：业务IPCBC与对应Lens挂板【格式：SNCode=LensCode;   SN001=3201C36L】</param>
        /// <returns></returns>
        public ResultCommonModel GetLens(PlatformInput atsPlatInput, SFCGetLensInput sfcGetLensInput)
        {
            string strLensCode = string.Empty;
            bool bFound = false;
            string strErrorInfo = string.Empty;
            // Prefixes are tried in this order, so a 4801 lens under any part code wins over a
            // 4807 lens.
            List<string> LensSetPrefix = new List<string> { "4801", "4807" };
            ResultCommonModel returnvalue = new ResultCommonModel(false);
            SFCResultModel GetLensResultModel = new SFCResultModel();
            if (atsPlatInput.OutputToDebug == null || atsPlatInput.SFC == null || String.IsNullOrEmpty(sfcGetLensInput.SN))
            {
                return new ResultCommonModel(false, "", "ATSPlatInput入参不正确");
            }


            ///***********************EBOM关系*****************************///
            List<string> originPartCodeSet = sfcGetLensInput.RelationSNList;
            // A non-empty RelationSNList is used as given, with no RELATION query; only an empty
            // list starts the tree walk. A failed walk is only logged, because the out list still
            // holds at least the SN itself and the search goes on with whatever was gathered.
            if (originPartCodeSet.Count == 0 && !PartCodeSetGet(atsPlatInput.SFC, sfcGetLensInput.SN, out originPartCodeSet, out strErrorInfo))
            {
                atsPlatInput.OutputToDebug("获取父项条码异常:" + strErrorInfo, ColorType.Failed);
            }
            // The outer loop runs over prefixes and the inner one over part codes. The search
            // stops at the first pair whose LENS query succeeds, and bFound carries that stop out
            // of both loops.
            foreach (string strCurrLensFrontCode in LensSetPrefix)
            {
                foreach (string strPartCodeItem in originPartCodeSet)
                {
                    returnvalue = GetLensCodeBySN(atsPlatInput, strPartCodeItem, strCurrLensFrontCode);
                    if (returnvalue.Result)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound) break;
            }

            // Reached when no pair returned a lens, which includes an empty part code list.
            if (!bFound)
            {
                return new ResultCommonModel(false, GetLensResultModel, "LENS编码获取失败");
            }
            //将返回的值作类型上的转换
            SFCResultModel tempresultmodel = returnvalue.Data as SFCResultModel;
            // The trace keeps the reply of the successful LENS query only; replies from failed
            // pairs are dropped along with their result objects.
            GetLensResultModel.SFCSourceInfo.AddRange(tempresultmodel.SFCSourceInfo);
            tempresultmodel.Result = tempresultmodel.Result.ToUpper();
            // Only the first eight characters are kept as the BOM set, e.g. "3201E70QX" becomes
            // "3201E70Q". Substring(0, 8) needs at least eight characters.
            strLensCode = tempresultmodel.Result.Substring(0, 8);
            ResultCommonModel TempResult = BomClassifier(atsPlatInput, strLensCode, "LENS");
            // The classifier reply is added to the trace before the success check, so a failed
            // result still shows what the SFC said.
            GetLensResultModel.SFCSourceInfo.AddRange((TempResult.Data as SFCResultModel).SFCSourceInfo);
            if (!TempResult.Result)
            {
                return new ResultCommonModel(false, GetLensResultModel, "");
            }
            // On success the caller gets the classifier's target code, not the raw lens code.
            GetLensResultModel.Result = (TempResult.Data as SFCResultModel).Result;
            return new ResultCommonModel(true, GetLensResultModel, "");
        }

        /// <summary>
        /// 使用768的接口ClassifierBomSet将Lens码进行转换，以匹配在软件的定义
        /// </summary>
        /// <param name="atsPlatInput"></param>
        /// <param name="strBomSet"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        public ResultCommonModel BomClassifier(PlatformInput atsPlatInput, string strBomSet, string strType)
        {
            SFCResultModel resultModel = new SFCResultModel();
            // Sends "bomset|type", e.g. "3201E70Q|LENS" when called from GetLens.
            string strLensRes = atsPlatInput.SFC("CLASSIFIER", string.Format("{0}|{1}", strBomSet,strType), null).ToLower();
            resultModel.SFCSourceInfo.Add(strLensRes);//将查询回来的结果进行汇总，供追溯使用
            if (strLensRes.StartsWith("true|"))
            {
                // Only the text before the first '@' is searched. It is cut into '|' fields, and
                // the first field starting with "targetcode" supplies the text after its first
                // ':'. For "true|targetcode: 3106ab01|x@..." Result becomes "3106AB01"; with no
                // such field the call still returns true and Result is never set.
                List<string> resList = strLensRes.Split(new char[] { '@' })[0].Split(new char[] { '|' }).ToList();
                foreach (string strTemp in resList)
                {
                    if (strTemp.StartsWith("targetcode"))
                    {
                        resultModel.Result = strTemp.Split(new char[] { ':' })[1].Trim().ToUpper();
                        break;
                    }
                }
            }
            else
            {
                if (strLensRes.StartsWith("false|") && strLensRes.Contains("queryresult:-2"))
                {
                    List<string> resList = strLensRes.Split(new char[] { '@' })[0].Split(new char[] { '|' }).ToList();
                    foreach (string strTemp in resList)
                    {
                        if (strTemp.StartsWith("errorbom"))
                        {
                            //IPC Lens列表中未找到对应的匹配值-BomSet:3106HT01
                            break;
                        }
                    }
                }
                // Any reply not starting with "true|" returns false, carrying the trace but no
                // target code.
                return new ResultCommonModel(false, resultModel, "");
            }
            return new ResultCommonModel(true, resultModel, "");
        }

        private ResultCommonModel GetLensCodeBySN(PlatformInput atsPlatInput, string strFullBarcode, string strLensHead)
        {
            ResultCommonModel returnValue = new ResultCommonModel(false);
            string strErrorDetail = string.Empty;
            SFCResultModel returnModel = new SFCResultModel();
            // Sends "barcode|prefix", e.g. "SN001|4801".
            string strLensRes = atsPlatInput.SFC("LENS", string.Format("{0}|{1}", strFullBarcode, strLensHead), null).ToString();
            // The trace entry keeps the reply in its original case, before lowercasing.
            returnModel.SFCSourceInfo.Add("LENS:" + strLensRes);
            atsPlatInput.OutputToRun(strLensRes + "\r", ColorType.Normal);
            strLensRes = strLensRes.ToLower();
            // A reply not starting with "true" means no lens under this code.
            if (strLensRes.StartsWith("true"))
            {
                //Lens: 3201E70Q@ 
                Regex r = new Regex("lens\\s*:\\s*(\\w+)\\s*@");
                Match m = r.Match(strLensRes);
                if (!m.Success)
                {
                    strErrorDetail = "LENS编码自动获取匹配失败";
                    atsPlatInput.OutputToRun(strErrorDetail + "\r", ColorType.Failed);
                    // Failures return a result with no SFCResultModel in Data, which is why
                    // GetLens reads Data only after a success.
                    return returnValue;
                }

                // The code is still lowercase here; GetLens uppercases it later.
                string strLensCode = m.Groups[1].ToString();  //提取镜头编码
                if (strLensCode.Equals("null"))
                {
                    strErrorDetail = "SFC查询LENS编码为空";
                    atsPlatInput.OutputToRun(strErrorDetail + "\r", ColorType.Failed);
                    return returnValue;
                }
                returnModel.Result = strLensCode;
                return new ResultCommonModel(true, returnModel, "");
            }

            return returnValue;
        }

        /// <summary>
        /// 机型配套关系存在以下场景：
        /// 单主板->单镜头<一>
        /// 单主板->多镜头<一对多>
        /// 多主板->单镜头 <多对一>
        /// 多主板->多镜头 <多对一对多>
        /// </summary>
        /// <param name="SFC"></param>
        /// <param name="strFullBarcode"></param>
        /// <param name="PartCodeSet"></param>
        /// <param name="strErrorInfo"></param>
        /// <returns></returns>
        public bool PartCodeSetGet(Func<string, string, object[], string> SFC, string strFullBarcode, out List<string> PartCodeSet, out string strErrorInfo)
        {
            string[] arrPartCode = new string[] { };
            string strSourceCode = string.Empty;
            strErrorInfo = string.Empty;
            PartCodeSet = new List<string>();
            List<string> repeatCheckSet = new List<string>();//为追溯查询，防止陷入死循环
            PartCodeSet.Add(strFullBarcode);//将查询的SN存储至集合中，便于序列遍历
            // Walks the tree breadth first over the growing PartCodeSet itself. listLength grows
            // by each batch of children appended, so the loop ends once every added code has been
            // queried. For example, if SN A has parts b and c and they have none, the list becomes
            // [A, B, C] and the call returns true.
            for (int listLength = 1, Index = 0; Index < listLength; Index++)
            {
                strSourceCode = PartCodeSet[Index];
                // Any code reached a second time stops the walk, whether through a cycle or
                // because two parents list the same part. The list is then deduplicated and false
                // is returned, with a message naming the code.
                if (repeatCheckSet.Contains(strSourceCode))
                {
                    strErrorInfo = string.Format("条码{0}重复出现，请确认装配关系数据正确性.", strSourceCode);
                    PartCodeSet = PartCodeSet.Distinct().ToList();
                    return false;
                }

                repeatCheckSet.Add(strSourceCode);
                if (PartCodeSingleGet(SFC, strSourceCode, out arrPartCode))
                {
                    listLength = listLength + arrPartCode.Length;
                    foreach (string strTempCode in arrPartCode)
                    {
                        // Child codes are trimmed and uppercased because PartCodeSingleGet returns
                        // them lowercase; the starting barcode keeps the caller's case.
                        PartCodeSet.Add(strTempCode.Trim().ToUpper());
                    }
                }
                else
                {
                    continue;
                }
            }

            // A list holding only the starting barcode means no relation was found. That is
            // reported as false, though the out list is still usable.
            if (PartCodeSet.Count == 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 单个条码装配关系查询
        /// </summary>
        /// <param name="SFC"></param>
        /// <param name="strSN"></param>
        /// <param name="partcodes"></param>
        /// <returns></returns>
        public bool PartCodeSingleGet(Func<string, string, object[], string> SFC, string strSN, out string[] partcodes)
        {
            string relationRes = string.Empty;
            partcodes = new string[] { };

            string prefix = "part_code:";
            string surfix = "@relation";

            relationRes = SFC("RELATION", strSN, null).ToLower();
            if (relationRes.StartsWith("true|"))
            {
                // Takes the text between "part_code:" and the first "@relation" and splits it on
                // commas; "true|part_code:sn1,sn2@relation" gives ["sn1", "sn2"], still lowercase.
                var startIndex = relationRes.IndexOf(prefix) + prefix.Length;
                var endIndex = relationRes.IndexOf(surfix);
                var source = relationRes.Substring(startIndex, endIndex - startIndex);

                partcodes = source.Split(new char[] { ',' });
            }
            else
            {
                // Any other reply leaves partcodes as an empty array.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取mac
        /// </summary>
        /// <param name="atsPlatInput"></param>
        /// <param name="sfcGetMacInput"></param>
        /// <returns></returns>
        public ResultCommonModel GetMac(PlatformInput atsPlatInput, SFCGetMacInput sfcGetMacInput)
        {
            ResultCommonModel result = new ResultCommonModel(true);
            try
            {
                // No arguments are checked first; any exception from the query or the parsing
                // becomes a failed result through the catch below.
                var strRes = atsPlatInput.SFC("MAC", sfcGetMacInput.SN, null).ToString();//实际查询SFC处理
                strRes = strRes.ToLower();
                if (strRes.StartsWith("true"))
                {
                    IMatchInfo sfc = new MatchInfo();
                    // The capture must be followed only by spaces and "@", so the MAC must be word
                    // characters alone, e.g. "001a2b3c4d5e"; a colon-separated form fails the
                    // match.
                    var matchRes = sfc.MatchAndReturnOneResult(strRes, "mac\\s*:\\s*(\\w+)\\s*@");
                    if (!matchRes.Result)
                    {
                        result = new ResultCommonModel(false, "MAC匹配失败", strRes);
                        return result;
                    }

                    if (matchRes.Data.ToString().Equals("null"))
                    {
                        result = new ResultCommonModel(false, "MAC为null", strRes);
                        return result;
                    }
                    string strMac = matchRes.Data.ToString().ToUpper().ToString();
                    ICommonRule rule = new CommonRule();
                    // The uppercased MAC is checked against MacHead, and on failure the rule's own
                    // message is passed up.
                    var rulecheck = rule.GetMacAvailable(strMac, sfcGetMacInput.MacHead);
                    if (!rulecheck.Result)
                    {
                        result = new ResultCommonModel(false, rulecheck.Message, strRes);
                        return result;
                    }
                    // Success carries the uppercased MAC as Data and the lowercased raw reply.
                    result = new ResultCommonModel(true, strMac, strRes);
                }
                else
                {
                    result = new ResultCommonModel(false, "MAC接口返回false", strRes);
                }

            }
            catch (Exception ex)
            {
                result = new ResultCommonModel(ex);
            }
            return result;
        }


    }
}
