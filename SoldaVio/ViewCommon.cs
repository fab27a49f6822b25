/*
 * Supplies view-wide settings: a fixed language code, the list of selectable languages, the
 * session keys of the image challenge and of the logged-in operator, and a setter for the skin cookie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace SoldaVio
{
    public class ViewCommon
    {
        private const string CookieName = "select_skin_name";
        private const string DefaultSkin = "Default";

        /// <summary>
        /// 获取语言版本
        /// </summary>
        /// <returns></returns>
        public static string GetI18n()
        {
            return "zh_CN";
        }
        /// <summary>
        /// 获取语言版本列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetI18nList()
        {
            var i18nList = new Dictionary<string, string>();
            i18nList.Add("zh_CN", "zh_CN");
            i18nList.Add("en", "en");
            return i18nList;
        }

        public static void SetSkinName(string name)
        {
            // Removing any cookie already queued under this name keeps a single skin cookie in the
            // response. No expiry is set, so the cookie lasts for the browser session.
            if (HttpContext.Current.Response.Cookies.AllKeys.Contains(CookieName))
            {
                HttpContext.Current.Response.Cookies.Remove(CookieName);
            }

            var cookie = new HttpCookie(CookieName, name);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        public static string VerifyKey = "IdentifyCode";
        /// <summary>会话里登录操作员的 Id（与 cookie u 相同）</summary>
        public static string UserKey = "u";
    }
   
}
