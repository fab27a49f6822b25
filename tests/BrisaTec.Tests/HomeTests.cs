/*
 * Drives site startup and the home controller through fresh Site sessions: the no-dongle redirect
 * and blocked paths, captcha and login, the menu tied to the operator cookie, and upload and
 * logout. Login answers carry a numeric messgae code, which the tests read as 100 for success, 1
 * for an unknown account, 2 for a wrong password and 3 for a missing or stale code.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 站点启动、加密锁、验证码、登录与菜单（HomeController）
    /// </summary>
    public class HomeTests
    {
        [Fact]
        public void Index_without_dongle_sends_to_nojmg()
        {
            // SoftKeyYT88 never finds a device, so / answers 302 to /nojmg.html.
            var r = new Site().Get("/");
            Assert.Equal(302, (int)r.StatusCode);
            Assert.Equal("/nojmg.html", r.Headers.Location.ToString());
            Assert.Contains("加密锁", new Site().GetText("/nojmg.html"));
            // The binary and the App_Data menu file answer 404, whatever the letter case.
            Assert.All(new[] { "/bin/SoldaVio.dll", "/App_Data/menus.js", "/app_data/menus.js" }, p => Assert.Equal(404, (int)new Site().Get(p).StatusCode));
        }

        [Fact]
        public void Captcha_then_login_sets_operator_and_writes_log()
        {
            var site = new Site();
            var gif = site.Get("/Verify.ashx");
            Assert.Equal("image/gif", gif.Content.Headers.ContentType.MediaType);
            var r = site.Login();
            Assert.Equal(100, (int)r["messgae"]);
            Assert.Equal("超级管理员", (string)r["mastername"]);
            // 验证码用过即失效：不取新验证码再登录，每个答案都不对
            Assert.All(Enumerable.Range(0, 9), code => Assert.Equal(3, (int)site.Post("/Home/Login", "UserName", "admin", "Password", "123456", "Vcode", code.ToString())["messgae"]));
            var logs = site.Post("/Sys/SysLog/PageList", "ps", "50", "sk", "0");
            Assert.Contains("登录成功", logs.ToString());
        }

        [Fact]
        public void Login_refuses_missing_or_wrong_code_unknown_account_and_wrong_password()
        {
            var fresh = new Site();
            Assert.Equal(3, (int)fresh.Post("/Home/Login", "UserName", "admin", "Password", "123456", "Vcode", "1")["messgae"]);
            Assert.Equal(1, (int)new Site().Login("nobody", "x")["messgae"]);
            Assert.Equal(2, (int)new Site().Login("admin", "wrong")["messgae"]);
            // The password is not trimmed, so a trailing space makes it wrong.
            Assert.Equal(2, (int)new Site().Login("admin", "123456 ")["messgae"]);
        }

        [Fact]
        public void Menus_follow_the_operator_cookie()
        {
            var anonymous = new Site();
            Assert.Equal("[]", anonymous.GetText("/Home/InitMenu"));
            var menu = anonymous.GetText("/Home/Menu");
            // The anonymous Menu marks entries false; the admin's InitMenu is the same text with
            // every false turned true, and it parses as JSON.
            Assert.Contains("false", menu);
            var admin = Site.Admin();
            var init = admin.GetText("/Home/InitMenu");
            Assert.DoesNotContain("false", init);
            Assert.Equal(menu.Replace("false", "true"), init);
            JToken.Parse(init);
            // 没有在本会话登录，只带上别人的 cookie：没有菜单
            anonymous.Cookies.Add(new System.Uri(Site.Url), admin.Cookies.GetCookies(new System.Uri(Site.Url))["u"]);
            Assert.Equal("[]", anonymous.GetText("/Home/InitMenu"));
        }

        [Fact]
        public void Upload_saves_the_file_and_logout_clears_the_cookie()
        {
            var admin = Site.Admin();
            // 同名文件各存一份（新文件名，原扩展名）；uploads 下的文件只原样送出，不在服务器上执行
            var page = "<%@ Page Language=\"C#\" %><%= 6 * 7 %>";
            var names = new[] { "hello", page }.Select(text =>
            {
                var content = new System.Net.Http.MultipartFormDataContent();
                content.Add(new System.Net.Http.ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(text)), "file", "upload-test.aspx");
                var r = admin.Http.PostAsync("/Home/Upload", content).Result;
                Assert.True(r.IsSuccessStatusCode);
                return (string)JToken.Parse(r.Content.ReadAsStringAsync().Result)["filemc"];
            }).ToArray();
            // The stored name keeps .aspx, and the file holds exactly the bytes that were sent.
            Assert.EndsWith(".aspx", names[0]);
            Assert.Equal("hello", System.IO.File.ReadAllText(System.IO.Path.Combine(Site.Dir, "uploads", names[0])));
            Assert.Equal(page, admin.GetText("/uploads/" + names[1]));
            // Logout answers messgae true, and the same session then gets an empty menu.
            Assert.True((bool)admin.Post("/Home/Logout")["messgae"]);
            Assert.Equal("[]", admin.GetText("/Home/InitMenu"));
        }
    }
}
