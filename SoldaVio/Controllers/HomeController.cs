/*
 * Handles the operator session: serving menu JSON, an optional hardware key check before
 * redirecting to the login page, login with a captcha and password, logout, and file upload into
 * ~/uploads. Login has to come first, because InitMenu serves a menu only when the "u" cookie
 * equals the operator Id that Login stored in Session under ViewCommon.UserKey. A captcha that
 * matches is removed from Session, so each code serves one login.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Setup;
using BrisaTec.Services.Sys;
using System.IO;
using System.Configuration;
using testkey;

namespace SoldaVio.Controllers
{
    public class HomeController : Controller
    {
        private readonly IMasterService _mService;

        private readonly IMemCardService _mcService;
        private readonly IMemLevelService _mlService;
        private readonly ISysArgumentsService _sysService;
        private readonly ILogger _logger;
        public HomeController(IMemCardService mcService, IMemLevelService mlService, IMasterService mService, ISysArgumentsService sysService, ILogger logger)
        {
            _sysService = sysService;
            _mService = mService;
            _mcService = mcService;
            _mlService = mlService;
            _logger = logger;
        }

        public void Menu()
        {


            // Writes the raw contents of App_Data/menus.js as JSON, whatever the session state.
            Response.ContentType = "application/json; charset=utf-8";
            Response.Write(System.IO.File.ReadAllText(Server.MapPath("~/App_Data/menus.js")));
        }

        public void InitMenu()
        {


            Response.ContentType = "application/json; charset=utf-8";
            // Each failure path answers with an empty JSON array rather than an error status.
            if (Request.Cookies["u"] == null)
            {
                Response.Write("[]");
                return;
            }
            var id = Request.Cookies["u"].Value;
            if (string.IsNullOrEmpty(id))
            {
                Response.Write("[]");
                return;
            }
            //cookie 须是本会话登录的操作员
            var user = id == Session[ViewCommon.UserKey] as string ? _mService.GetById(Guid.Parse(id)) : null;
            if (user == null)
            {
                Response.Write("[]");
                return;
            }

            // RoleId 1 gets its stored AuthStr. Any other role gets the full menu file with every
            // "false" replaced by "true".
            var menus = user.RoleId == 1 ? user.AuthStr : System.IO.File.ReadAllText(Server.MapPath("~/App_Data/menus.js")).Replace("false", "true");
            Response.Write(menus);
        }

        public void Index()
        {
            #region 加密锁
            /*创建软件实例*/
            /*查找端口*/
            /*获取加密锁数据长度*/
            /*加密锁是否通过验证*/



            string jjs = ConfigurationManager.AppSettings["jmg"];
            // The key check runs only when appSetting jmg is exactly "1"; otherwise control goes
            // straight to the login redirect.
            if ("1".Equals(jjs))
            {
                SoftKeyYT88 yy = new SoftKeyYT88();
                string devPath = null;
                int PNum = 0;
                // FindPort with index 0 fills devPath, and a nonzero return means no key was
                // found.
                int ret1 = yy.FindPort(PNum, ref devPath);
                if (ret1 != 0)
                {
                    Response.Redirect("/nojmg.html");
                    return;
                }

                string keyMsg = "";
                int keyLen;
                byte[] er = new byte[1];
                short addr1 = 0;
                ret1 = yy.YReadEx(er, addr1, 1, "YOUR_KEY_PASSWORD", "YOUR_KEY_PASSWORD", devPath);
                // The byte at address 0 gives the length of the string stored from address 1,
                // which is read next.
                keyLen = er[0];
                if (ret1 != 0)
                {
                    Response.Write("加密锁错误");
                    return;
                }
                ret1 = yy.YReadString(ref keyMsg, (short)(addr1 + 1), (byte)keyLen, "YOUR_KEY_PASSWORD", "YOUR_KEY_PASSWORD", devPath);
                if (ret1 != 0)
                {
                    Response.Redirect("/nojmg.html", true);
                    return;
                }
            }



            #endregion

            Response.Redirect("/login.html");
        }

        public void Login()
        {
            Response.Redirect("/login.html");
        }

        [HttpPost]
        public JsonResult Login(UserLogin userLogin)
        {
            // messgae codes: 3 means the captcha is missing or wrong, 1 an unknown account, 2 a
            // wrong password and 100 success.
            var code = 1;
            if (Session[ViewCommon.VerifyKey] == null)
            {
                code = 3;
                return Json(new { messgae = code });
            }
            var m = Session[ViewCommon.VerifyKey];
            if (m != null)
            {
                var mm = m.ToString();
                // Ordinal comparison, so the captcha is case-sensitive.
                if (string.CompareOrdinal(mm, userLogin.Vcode) != 0)
                {
                    code = 3;
                    return Json(new { messgae = code });
                }
            }
            //验证码只用一次
            Session.Remove(ViewCommon.VerifyKey);
            var master = _mService.GetByAccount(userLogin.UserName);
            if (master == null)
            {

                return Json(new { messgae = 1 });
            }

            if (string.CompareOrdinal(userLogin.Password, master.Password) != 0)
            {
                return Json(new { messgae = 2 });
            }


            _logger.InsertLog(LogLevel.Information, "登录成功",
                userLogin.UserName + "登录成功", master);
            // The operator Id is stored as a string, which InitMenu compares with the "u" cookie.
            Session[ViewCommon.UserKey] = master.Id.ToString();




            //用JSON-Model传递参数
            return Json(new
            {
                messgae = 100,
                mastername = master.MasterName,
                masterid = master.Id,
                authstr = master.AuthStr,
                sysargs = _sysService.GetTopOne()
            });
        }

        [HttpPost]
        public JsonResult Logout()
        {
            // Blanks the "u" cookie value and drops the session Id, so InitMenu then answers with
            // [].
            HttpCookie cookieUserName = Response.Cookies["u"];
            if (cookieUserName != null)
            {
                cookieUserName.Value = null;
            }
            Session.Remove(ViewCommon.UserKey);



            return Json(new { messgae = true });
        }


        [HttpPost]
        public JsonResult Upload(HttpPostedFileBase file)
        {
            string filename = "";
            //判断文件是否为空做操作（实际上fileup控件已经判断过，js及后台都作判断）
            if (file != null && file.ContentLength > 0)
            {
                // The file is saved under a fresh 32-hex-digit name that keeps only the original
                // extension. A missing or empty file saves nothing and returns an empty filemc.
                filename = Guid.NewGuid().ToString("N") + System.IO.Path.GetExtension(file.FileName);//新文件名，带原扩展名
                var path = System.IO.Path.Combine(Server.MapPath("~/uploads"), filename);
                file.SaveAs(path);
            }
            return Json(new
            {
                成功 = "成功",
                filemc = filename,
            }, JsonRequestBehavior.AllowGet);
        }
        public void Test()
        {

        }
    }
}
