/*
 * Enables SMS for the test site by writing the gateway's client record and, only if it is missing,
 * the encrypted sms.txt under the site directory. Sent then reads the outbox file the gateway
 * writes, to check which messages reached a given mobile number.
 */
using System.IO;
using System.Linq;
using System.Text;
using BrisaTecUtil.Secret;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 开通测试站点的短信：网关替身的客户档案（App_Data/AppSms/clients.txt）与 App_Data/sms.txt。
    /// 站点进程读过 sms.txt 后一直保持开通，所以只有 [Collection("0 SMS off")] 里的测试能看到未开通
    /// </summary>
    public static class Sms
    {
        public const string Signature = "【会员测试】";
        static readonly Encoding Utf8 = new UTF8Encoding(false);
        /// <summary>
        /// Built from Site.Dir, so SITE_DIR must be set.
        /// </summary>
        static string Dir { get { return Path.Combine(Site.Dir, "App_Data", "AppSms"); } }

        /// <summary>
        /// 写客户档案（客户端 1，账号 test/test，剩余 allowance 条，签名 Signature）；sms.txt 没有时写入。可重复调用
        /// </summary>
        public static void On(int allowance = 1000000)
        {
            Directory.CreateDirectory(Dir);
            // One pipe-separated record holds client id, account, password, allowance and
            // signature. It is rewritten on each call, which resets the allowance.
            File.WriteAllText(Path.Combine(Dir, "clients.txt"), "1|test|test|" + allowance + "|" + Signature + "\n", Utf8);
            var sms = Path.Combine(Site.Dir, "App_Data", "sms.txt");
            // An existing sms.txt is left as it is, because the site process keeps the setting it
            // first read.
            if (!File.Exists(sms))
                File.WriteAllText(sms, SelnolixDes.Encrypt("{\"Account\":\"test\",\"Pwd\":\"test\",\"ClientId\":1}"), Utf8);
        }

        /// <summary>
        /// 网关替身发往该手机号的短信内容（outbox.txt：手机号、内容、时间，制表符分隔）
        /// </summary>
        public static string[] Sent(string mobile)
        {
            var outbox = Path.Combine(Dir, "outbox.txt");
            if (!File.Exists(outbox))
                return new string[0];
            // A leading BOM is trimmed from each line before the split, so the first number on a
            // line still matches. Field 0 is compared with mobile, and field 1 is returned. A
            // missing outbox gives an empty array.
            return File.ReadAllLines(outbox, Encoding.UTF8).Select(l => l.TrimStart('\uFEFF').Split('\t'))
                .Where(p => p[0] == mobile).Select(p => p[1]).ToArray();
        }
    }
}
