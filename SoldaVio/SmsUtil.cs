/*
 * Sends SMS messages through the remote AppSms service, using an account stored encrypted in an
 * App_Data file. The account is loaded once into a static field and reused by every later call
 * until WriteLice replaces it. Before sending, the code asks the service for the client's
 * allowance and suffix and appends the suffix to each message. It then records every message in
 * the Message table and passes them all to the service.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.IO;
using BrisaTecUtil.Secret;
using BrisaTec.Data;
using BrisaTec.Core;

namespace SoldaVio
{
    public class SmsAccount
    {
        public String AdAccount { get; set; }
        public String AdPwd { get; set; }
        public String Account { get; set; }
        public String Pwd { get; set; }
        public Int32 ClientId { get; set; }
    }
    public static class SmsUtil
    {

        /// <summary>
        /// Shared by all requests in the process; null means the account has not been loaded yet.
        /// </summary>
        static SmsAccount _smsAct = null;

        public static Boolean CheckSms()
        {
            // Once an account is cached the file is never read again. A missing file, a failed
            // decrypt or parse, or JSON that is null all return false.
            if (_smsAct != null) return true;
            var txt = System.Web.HttpContext.Current.Server.MapPath("~/App_Data/sms.txt");
            if (!File.Exists(txt)) return false;
            var smsTxt = File.ReadAllText(txt, Encoding.UTF8);
            try
            {
                _smsAct = JsonConvert.DeserializeObject<SmsAccount>(SelnolixDes.Decrypt(smsTxt));
            }
            catch{return false;}
            if (_smsAct == null) return false;
            return true;
        }
        /// <summary>
        /// 发送短信验证码
        /// </summary>
        public static String SendSms(out String err, SmsType tp, Dictionary<String, String> ctx)
        {
            if (!CheckSms())
            {

                err = "您短信未开通";
                return "-3";
            }
            string strQianming=GetQianMing(_smsAct.ClientId);
            // The reply must split on | into exactly two parts. The first part is parsed as a
            // number and compared with the message count, and the second part is appended to every
            // message. For example, a reply of 10|X allows up to 10 entries, each ending in X.
            // int.Parse throws if the first part is not numeric.
            string [] strQianmings =strQianming.Split('|') ;
            if(strQianmings.Length!=2)
            {
                err = "您短信未开通或者，客户端id有误：" + _smsAct.ClientId;
                return "-4";
            }
            // Counts dictionary entries, so 3 entries against a first part of 2 return -999
            // without anything being sent or recorded.
            if (ctx.Keys.Count > int.Parse(strQianmings[0]))
            {
                err = "您短信余额不够";
                return "-999";
            }
            // The keys are copied first because setting values through the indexer while
            // enumerating Keys would throw.
            foreach (var s in ctx.Keys.ToArray())
            {
                ctx[s] = ctx[s] + strQianmings[1];
            }
            
            using (var context = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                foreach (var c in ctx)
                {
                    DateTime dt = DateTime.Now;
                    // The {0}..{3} placeholders become SQL parameters. Each row gets a fresh Guid and
                    // the current local time.
                    context.Database.ExecuteSqlCommand("insert into Message value({0},{1},{2},{3})", Guid.NewGuid(), c.Key, c.Value, dt);
                }
                context.SaveChanges();
            }


           
            SoldaVio.AppSms.AppSmsClient clie = new SoldaVio.AppSms.AppSmsClient();
            // Confim selects the SMS property and every other type selects OrdSms. The service's
            // error text comes back through err.
            var b= clie.SendSms(out err, tp == SmsType.Confim ? SoldaVio.AppSms.SmsPropertyEnum.SMS : SoldaVio.AppSms.SmsPropertyEnum.OrdSms, _smsAct.Account, _smsAct.Pwd, ctx, 0, _smsAct.ClientId, 0);
            clie.Close();
            return b;
        }


        public static String GetQianMing(Int32 compid)
        {
            SoldaVio.AppSms.AppSmsClient clie = new SoldaVio.AppSms.AppSmsClient();
            var b = clie.GetDjbSmsInfo(compid);
            clie.Close();
            return b;
        }


        public static void WriteLice(String name, String pwd, Int32 clientId)
        {
            // Replaces the cached account before writing the file, so sends in this process use
            // the new account right away. AdAccount and AdPwd stay null.
            _smsAct = new SmsAccount() { Account = name, Pwd = pwd, ClientId = clientId };

            var smsTxt = SelnolixDes.Encrypt(JsonConvert.SerializeObject(_smsAct));
            var txt = HttpContext.Current.Server.MapPath("~/App_Data/sms.txt");
            File.WriteAllText(txt, smsTxt, Encoding.UTF8);
        }
    }



}
