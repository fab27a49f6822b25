/*
 * Drives the running test site over HTTP, with one HttpClient per instance whose cookie container
 * acts as a browser session. Calls block on .Result. GetText and PostText assert a success status
 * and put the path, status code and body in the failure message, while Get returns the raw
 * response. Login and Admin build a logged-in session on these helpers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 对 run.sh test 启动的站点发 HTTP 请求（SITE_URL），每个实例一个 Cookie 容器（即一个浏览器会话）
    /// </summary>
    public class Site
    {
        /// <summary>
        /// SITE_URL overrides the local default address.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8081";
        /// <summary>测试站点的目录（run.sh test 复制出的站点）</summary>
        public static readonly string Dir = Environment.GetEnvironmentVariable("SITE_DIR");
        public readonly CookieContainer Cookies = new CookieContainer();
        public readonly HttpClient Http;

        public Site()
        {
            // Redirects are not followed, so a 3xx reaches the caller and fails the success
            // assertions in GetText and PostText. The three-minute timeout leaves room for slow
            // server-side work.
            Http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false })
            {
                BaseAddress = new Uri(Url),
                Timeout = TimeSpan.FromMinutes(3)
            };
        }

        public HttpResponseMessage Get(string path)
        {
            return Http.GetAsync(path).Result;
        }

        public string GetText(string path)
        {
            var r = Get(path);
            var body = r.Content.ReadAsStringAsync().Result;
            Assert.True(r.IsSuccessStatusCode, path + " -> " + (int)r.StatusCode + " " + body);
            return body;
        }

        public string PostText(string path, params string[] nameValues)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Arguments alternate name and value and are sent as a form-urlencoded body; an odd
            // count fails on the missing value.
            for (int i = 0; i < nameValues.Length; i += 2)
                form.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            var r = Http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
            var body = r.Content.ReadAsStringAsync().Result;
            Assert.True(r.IsSuccessStatusCode, path + " -> " + (int)r.StatusCode + " " + body);
            return body;
        }

        public JToken Post(string path, params string[] nameValues)
        {
            return JToken.Parse(PostText(path, nameValues));
        }

        /// <summary>
        /// 取验证码后逐个尝试 0..8（答错不会换题），返回登录结果
        /// </summary>
        public JObject Login(string user = "admin", string password = "123456")
        {
            // The verify handler is requested first, so this session's cookies hold a code before
            // the first login attempt.
            Get("/Verify.ashx");
            for (int code = 0; code <= 8; code++)
            {
                var r = (JObject)Post("/Home/Login", "UserName", user, "Password", password, "Vcode", code.ToString());
                // A messgae of 3 is treated as a wrong code, and the next digit is tried. Any
                // other value ends the loop. On 100 the returned masterid is also stored as cookie
                // u, so later requests carry it.
                if ((int)r["messgae"] != 3)
                {
                    if ((int)r["messgae"] == 100)
                        Cookies.Add(new Uri(Url), new Cookie("u", (string)r["masterid"]));
                    return r;
                }
            }
            // Reached only when all nine codes returned 3.
            throw new InvalidOperationException("验证码 0..8 均不正确");
        }

        /// <summary>
        /// 已登录的超级管理员会话
        /// </summary>
        public static Site Admin()
        {
            var site = new Site();
            // Fails the calling test unless the login result is 100.
            Assert.Equal(100, (int)site.Login()["messgae"]);
            return site;
        }
    }
}
