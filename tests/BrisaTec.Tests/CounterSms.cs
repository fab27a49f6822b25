using System.IO;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 开通短信（与 Sms.On 同一约定：clients.txt 额度充足，sms.txt 为 SelnolixDes 加密的账号）；已开通则不动
    /// </summary>
    static class CounterSms
    {
        public static void On()
        {
            var dir = Path.Combine(Site.Dir, "App_Data");
            Directory.CreateDirectory(Path.Combine(dir, "AppSms"));
            var clients = Path.Combine(dir, "AppSms", "clients.txt");
            if (!File.Exists(clients))
                File.WriteAllText(clients, "1|acct|pwd|1000000|【本店】\n");
            var sms = Path.Combine(dir, "sms.txt");
            if (!File.Exists(sms))
                File.WriteAllText(sms, BrisaTecUtil.Secret.SelnolixDes.Encrypt("{\"Account\":\"acct\",\"Pwd\":\"pwd\",\"ClientId\":1}"));
        }
    }
}
