/*
 * Plain data holder for the three values a login form submits: user name, password and
 * verification code, with no validation of its own.
 */
using System.Web;
using System.Web.Security;

namespace SoldaVio
{
    public class UserLogin
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 验证码
        /// </summary>
        public string Vcode { get; set; }
    }
}
