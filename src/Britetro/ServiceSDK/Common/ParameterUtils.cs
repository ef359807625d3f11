/*
 * Builds signed and unsigned query strings from name/value lists. ParameterComparer orders the
 * list, CreateSign sorts it and hashes the joined values plus a fixed suffix, and GetParamesQuery
 * appends that hash as the sign field after making sure a dt timestamp is present. Both signing
 * methods change the caller's list.
 */
using Britetro.ServiceSDK.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace Britetro.ServiceSDK.Common
{
    /// <summary>
    /// 排序用数据
    /// </summary>
    public class ParameterComparer : System.Collections.Generic.IComparer<Parameter>
    {
        #region IComparer<Parameter> 成员
        /// <summary>
        /// 比較参数1，参数2
        /// </summary>
        /// <param name="x">参数1</param>
        /// <param name="y">参数2</param>
        /// <returns>结果</returns>
        public int Compare(Parameter x, Parameter y)
        {
            // Orders by Name, falling back to Value when names match, using culture-sensitive
            // String.Compare; a null x or y throws.
            if (x.Name == y.Name)
            {
                return String.Compare(x.Value, y.Value);
            }
            else
            {
                return String.Compare(x.Name, y.Name);
            }
        }
        #endregion
    }

    /// <summary>
    /// Parameter
    /// </summary>
    public static class ParameterUtils
    {
        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>结果</returns>
        public static string CreateSign(List<Parameter> param)
        {
            //按name进行排序
            param.Sort(new ParameterComparer());

            // The sort happens in place, so the caller's list keeps the sorted order afterwards.
            StringBuilder sbRtn = new StringBuilder();
            foreach (Parameter p in param)
            {
                // Only values enter the signed text, each followed by '&': a=1 and b=2 give "1&2&"
                // before the suffix.
                sbRtn.Append(p.Value + "&");
            }
            sbRtn.Append("SIGN_SECRET_PLACEHOLDER");
            // The result is the 32-character lowercase hex MD5 from GetMD5.
            return CommonManager.GetMD5(sbRtn.ToString());
        }
        /// <summary>
        /// Get参数字符串
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>结果</returns>
        public static string GetParamesQuery(List<Parameter> param)
        {
            // Null or empty input yields an empty string with no dt and no sign.
            if (param==null || param.Count == 0)
            {
                return string.Empty;
            }
            bool finddt = false;
            foreach(Parameter key in param)
            {
                if (key.Name .Equals ("dt"))
                {
                    finddt = true;
                    break;
                }
            }
            if (!finddt)
            {
                // The dt value is a 20-digit local timestamp. It is added to the caller's list
                // when no entry is named exactly "dt".
                param.Add(new Parameter("dt", DateTime.Now.ToString("yyyyMMddHHmmssffffff")));
            }
            StringBuilder sbRtn = new StringBuilder();

            foreach (Parameter p in param)
            {
                // Names and values are written unencoded, in the list's order from before
                // CreateSign sorts it.
                sbRtn.AppendFormat("{0}={1}&", p.Name, p.Value);
            }
            sbRtn.AppendFormat("{0}={1}", "sign", CreateSign(param));
            return sbRtn.ToString();
        }

        /// <summary>
        /// Joins the pairs as name=value with '&amp;' between them, adding neither dt nor sign and
        /// leaving the list unchanged.
        /// </summary>
        public static string GetParamesQueryWidthoutSign(List<Parameter> param)
        {
            if (param==null || param.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder sbRtn = new StringBuilder();

            for(int i=0;i<param.Count;i++)
            {
                if (i!=param.Count-1)
                {
                    sbRtn.AppendFormat("{0}={1}&", param[i].Name, param[i].Value);
                }
                else
                {
                    sbRtn.AppendFormat("{0}={1}", param[i].Name, param[i].Value);
                }
            }
            return sbRtn.ToString();
        }

    }
}
