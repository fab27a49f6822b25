/*
 * Rewrites bracketed placeholders in a template into numbered composite-format slots, fills those
 * slots from a list of strings, and turns a code in 0..255 into a one-character string.
 * ReplaceTemplate runs first and rewrites the template in place through its ref parameter. The
 * names it returns can then be passed to FormateString.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Common.Utility
{
    public class StringUtil
    {
        public static List<string> ReplaceTemplate(ref string input, bool isreplace = true)
        {
            List<string> str_param = new List<string>();
            Dictionary<string, int> dic_str = new Dictionary<string, int>();
            // The match is non-greedy, so "[a][b]" gives two tokens rather than one token spanning
            // both.
            string pa = @"(\[.+?\])";

            string r = "$1"; ;

            foreach (Match m in Regex.Matches(input, pa))
            {
                str_param.Add(m.Result(r).Replace("[", "").Replace("]", ""));
            }
            // Each distinct name gets the number of its first appearance, and repeats reuse that
            // number. For example, "[a] and [b] and [a]" becomes "{0} and {1} and {0}", while the
            // returned list is still a, b, a.
            if (isreplace)
            {
                int key = 0;
                for (int i = 0; i < str_param.Count; i++)
                {
                    if (!dic_str.ContainsKey(str_param[i]))
                    {
                        dic_str.Add(str_param[i], key);
                        input = input.Replace("[" + str_param[i] + "]", "{" + (dic_str.Count - 1) + "}");
                        key++;
                    }
                }
            }

            return str_param;
        }

        public static string FormateString(string input, List<string> param)
        {
            object[] objparam = new object[param.Count];
            for (int i = 0; i < param.Count; i++)
            {
                objparam[i] = param[i];
            }
            return string.Format(input, objparam);
        }
        /// <summary>
        /// ascii转换成字符
        /// </summary>
        /// <param name="asciiCode"></param>
        /// <returns></returns>
        public static string Chr(int asciiCode)
        {
            // Any code outside 0..255 throws instead of returning a character.
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                return asciiEncoding.GetString(byteArray);
            }
            else
            {
                throw new Exception("ASCII码不可用.输入的数字必须在0到255之间的数");
            }
        }
       
    }
}
