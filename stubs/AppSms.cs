/*
 * 替身（stand-in）：远程短信网关的服务客户端 SoldaVio.AppSms（原为 WCF 服务引用）。
 * 网关的工作在本机完成：客户档案存于 App_Data/AppSms/clients.txt，每行
 *   客户端ID|账号|密码|剩余条数|签名
 * 发送时核对客户端、账号与密码，从剩余条数中扣除，并把每条短信（手机号、内容、时间）
 * 追加到 App_Data/AppSms/outbox.txt（制表符分隔）。
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SoldaVio.AppSms
{
    public enum SmsPropertyEnum
    {
        SMS,
        OrdSms
    }

    public class AppSmsClient
    {
        private static readonly object Sync = new object();

        private static string Dir
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "AppSms"); }
        }

        private static string ClientsFile
        {
            get { return Path.Combine(Dir, "clients.txt"); }
        }

        private static List<string[]> ReadClients()
        {
            if (!File.Exists(ClientsFile))
                return new List<string[]>();
            return File.ReadAllLines(ClientsFile, Encoding.UTF8)
                .Where(l => l.Trim().Length > 0)
                .Select(l => l.Split('|'))
                .Where(p => p.Length == 5)
                .ToList();
        }

        private static string[] FindClient(List<string[]> clients, int clientId)
        {
            return clients.FirstOrDefault(p => p[0].Trim() == clientId.ToString());
        }

        /// <summary>
        /// 查询客户端短信信息：“剩余条数|签名”；未知客户端返回空串
        /// </summary>
        public string GetDjbSmsInfo(int clientId)
        {
            lock (Sync)
            {
                var client = FindClient(ReadClients(), clientId);
                return client == null ? "" : client[3].Trim() + "|" + client[4];
            }
        }

        /// <summary>
        /// 发送短信：成功返回发送条数，失败返回负数并在 err 中说明
        /// </summary>
        public string SendSms(out string err, SmsPropertyEnum property, string account, string pwd,
            Dictionary<string, string> mobileToText, int type, int clientId, int ext)
        {
            lock (Sync)
            {
                var clients = ReadClients();
                var client = FindClient(clients, clientId);
                if (client == null)
                {
                    err = "客户端不存在：" + clientId;
                    return "-1";
                }
                if (client[1] != account || client[2] != pwd)
                {
                    err = "账号或密码错误";
                    return "-2";
                }
                int left = int.Parse(client[3].Trim());
                if (mobileToText.Count > left)
                {
                    err = "短信余额不足";
                    return "-999";
                }
                client[3] = (left - mobileToText.Count).ToString();
                Directory.CreateDirectory(Dir);
                File.WriteAllLines(ClientsFile, clients.Select(p => string.Join("|", p)), Encoding.UTF8);
                var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                File.AppendAllLines(Path.Combine(Dir, "outbox.txt"),
                    mobileToText.Select(m => m.Key + "\t" + m.Value.Replace("\r", " ").Replace("\n", " ") + "\t" + now), Encoding.UTF8);
                err = "发送成功";
                return mobileToText.Count.ToString();
            }
        }

        /// <summary>
        /// Does nothing in this stub, whereas a WCF service-reference client inherits Close from
        /// ClientBase, which closes its channel and throws if that channel has faulted.
        /// </summary>
        public void Close()
        {
        }
    }
}
