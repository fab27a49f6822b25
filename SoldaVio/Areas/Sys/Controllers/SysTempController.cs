/*
 * Manages SMS templates and coupons and sends text messages built from them. The list actions page
 * through a service and return { Total, Rows }. Save and CouponsSave insert a record when its Id
 * is empty; otherwise they copy selected fields onto the stored one. ReplaceTemplate fills a
 * template's placeholders from member rows. It uses the static kv map, which turns placeholder
 * labels into DataTable column names, then sends all messages in one SmsUtil call. CouponsSendSave
 * formats each coupon's content with fixed positional values and sends one SMS per coupon entry.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Core.Domain.SmsClient;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Sys;
using BrisaTec.Services.SmsClient;
using Common.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using SoldaVio.Controllers;
using System.Data;

namespace SoldaVio.Areas.Sys.Controllers
{
    public class SysTempController : BaseHqController
    {
        #region 属性注入

        private readonly ISysTempService _mService;
        private readonly IMemCardService _mcService;
        private readonly ICouponsService _csService;
        private readonly ICouponsListService _clService;
        private readonly IMasterService _mrService;
        private readonly ILogger _logger;
        public SysTempController(ICouponsListService clService, IMasterService mrService, ICouponsService csService, ILogger logger, ISysTempService mService, IMemCardService mcService)
        {
            _mService = mService;
            _mrService = mrService;
            _csService = csService;
            _clService = clService;
            _logger = logger;
            _mcService = mcService;
        }

        #endregion

        #region 页面路由

        /// <summary>
        /// Static, so one map is shared by every request and controller instance. ReplaceTemplate
        /// fills it once under a lock.
        /// </summary>
        public static Dictionary<string, string> kv = new Dictionary<string, string>();
        /// <summary>
        /// Maps the labels a template may contain to the column names read from the DataTable
        /// returned by GetAllByIds. Dictionary.Add throws on a duplicate key, so this must run only
        /// while kv is empty.
        /// </summary>
        public void Init()
        {
            kv.Add("卡号", "CardId");
            kv.Add("姓名", "CardName");
            kv.Add("手机号", "Mobile");
            kv.Add("性别", "Sex");
            kv.Add("到期时间", "PassDate");
            kv.Add("地址", "Address");
            kv.Add("级别", "Level");
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        public JsonResult Index(int ps, int sk)
        {
            // Passes no filter, then the skip and page-size values.
            var model = _mService.GetAllSysTemps(null, sk, ps);
            return Json(new { Total = model.TotalCount, Rows = model }, JsonRequestBehavior.AllowGet);
        }
        public JsonResult IsIndex(int ps, int sk)
        {
            var model = _mService.GetIsAbleSysTemps(sk, ps);
            return Json(new { Total = model.TotalCount, Rows = model }, JsonRequestBehavior.AllowGet);
        }
        #endregion
        public JsonResult CouponsIndex(int ps, int sk)
        {
            var model = _csService.GetAllCouponss(null, sk, ps);
            return Json(new { Total = model.TotalCount, Rows = model }, JsonRequestBehavior.AllowGet);
        }
        public JsonResult CouponsListIndex(int ps, int sk, string cNo)
        {
            var model = _clService.GetAllCouponsLists(cNo, sk, ps);
            return Json(new { Total = model.TotalCount, Rows = model }, JsonRequestBehavior.AllowGet);
        }
        public JsonResult GetBycNo(string md, string cNo)
        {
            // Looks up the coupon-list entry by md and cNo; the coupon definition is fetched only
            // when an entry is found.
            var model = _clService.GetBycNo(md, cNo);
            Coupons coupons = null;
            if (model != null)
            {
                coupons = _csService.GetBycNo(model.cNo);
                DateTime currentTime = System.DateTime.Now;
                // Seconds from the Unix epoch to local midnight today. For example, one day after
                // the epoch gives sp = 1 day and time = 86400.
                DateTime theDate = new DateTime(1970, 1, 1);
                //获取当天零点与1970-01-01相差的秒数
                TimeSpan sp = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day).Subtract(theDate);
                long time = (long)sp.TotalSeconds;
                var list = _clService.GetByDate(md, time);
                // When nothing is found for md on that day, the returned object shows a single-day
                // use count of 0. This is not saved back.
                if (list == null)
                {
                    coupons.cSingledayUseNum = 0;

                }
            }
            // Returns a null JSON body when no list entry matches.
            return Json(coupons, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        public JsonResult getRecord(int ps, int sk, string user)
        {
            var model = _mService.GetMessage(sk, ps, user);
            return Json(new { Total = model.TotalCount, Rows = model }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 发送优惠劵
        /// </summary>
        [HttpPost]
        public JsonResult CouponsSendSave(Guid[] ids, long date, string[] cNo, string[] Mobile, string[] name)
        {
            var flag = "";
            var Describe = "1";  //返回说明
            // Handles each coupon code in turn; each code gets its own entries, counter update and
            // sends.
            for (int i = 0; i < cNo.Count(); i++)
            {
                List<CouponsList> cLists = _clService.GetBycNoCouponsLists(cNo[i], date, Mobile, ids.Count());
                Coupons coupons = _csService.GetBycNo(cNo[i]);
                // The issued count grows by the number of ids posted, not by the number of entries
                // returned.
                coupons.cIssuedNum = coupons.cIssuedNum + ids.Count();
                for (int j = 0; j < cLists.Count; j++)
                {
                    List<string> content = new List<string>();
                    Dictionary<string, string> Ctemp = new Dictionary<string, string>();
                    //优惠劵类型  //优惠劵号码  //日期  //最低消费金额
                    if (coupons.cType == 1)//1代金券
                    {
                        content.Add("代金劵");
                    }
                    else//2折扣码
                    {
                        content.Add("折扣卷");
                    }
                    // Argument order fixes the placeholders: {0} is the type label, {1} the entry
                    // code, {2} cValid and {3} the minimum spend.
                    content.Add(cLists[j].cCode);
                    content.Add(coupons.cValid);//有效日期
                    content.Add(coupons.cMinconsumption.ToString());
                    //替换字符串
                    string cContent = coupons.cContent;
                    // Rewrites the template in place into a format string. The returned label list
                    // is not used here.
                    StringUtil.ReplaceTemplate(ref cContent, true);
                    var returnStr = string.Format(cContent, content.ToArray());
                    Ctemp.Add(cLists[j].cUser, returnStr);
                    // One send per entry, each with a single recipient. Describe and flag keep
                    // only the result of the last call.
                    Describe = SmsUtil.SendSms(out flag, SmsType.Event, Ctemp);
                }
                // Saved once per code, after all of that code's sends.
                _csService.UpdateCoupons(coupons);
            }
            return Json(new { Describe = Describe, flag = flag }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult CouponsSave(Coupons sysTemp)
        {
            // The operator comes from the "u" cookie. A missing cookie throws
            // NullReferenceException, and a value that is not a Guid throws FormatException.
            Master master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            if (sysTemp.Id == Guid.Empty)
            {
                // cNo is a new Guid in "N" format: 32 hex digits without hyphens. All counters
                // start at zero.
                sysTemp.cNo = Guid.NewGuid().ToString("N");
                sysTemp.cIssuedNum = 0;
                sysTemp.cSingledayUseNum = 0;
                sysTemp.cUsedNum = 0;
                // shopid and compid are set to fresh random Guids.
                sysTemp.shopid = Guid.NewGuid();
                sysTemp.compid = Guid.NewGuid();
                sysTemp.MasterName = master.MasterName;
                sysTemp.masterid = master.Id;
                sysTemp.cLastUseDay = DateTime.Now;
                // Creates cPreNum list entries under the new cNo before the coupon itself is
                // inserted.
                _clService.InsertAllCouponsList(sysTemp.cPreNum, sysTemp.cNo);
                //添加
                sysTemp.Id = Guid.NewGuid();
                _csService.InsertCoupons(sysTemp);
                _logger.InsertLog(MasterId,BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加优惠劵", "模板" + sysTemp.cName + "添加成功！");
            }
            else
            {
                //修改
                var entity = _csService.GetById(sysTemp.Id);
                entity.cContent = sysTemp.cContent;
                entity.cName = sysTemp.cName;
                entity.cType = sysTemp.cType;
                entity.cPreNum = sysTemp.cPreNum;
                entity.cValid = sysTemp.cValid;
                entity.cSingledayNum = sysTemp.cSingledayNum;
                // Only these eight fields are copied; cNo, the counters and the owner fields keep
                // their stored values.
                entity.cLastUseDay = sysTemp.cLastUseDay;
                entity.cMinconsumption = sysTemp.cMinconsumption;
                _csService.UpdateCoupons(entity);
                _logger.InsertLog(MasterId,BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改优惠劵", "模板" + sysTemp.cName + "修改成功！");
            }
            // Returns "1" on both paths; a failure surfaces as an exception instead.
            return Json("1", JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        public JsonResult Save(SysTemp sysTemp)
        {
            if (sysTemp.Id == Guid.Empty)
            {
                // Defaults for a new template. TempContent is replaced with "" on insert, so
                // posted content is stored only through the update branch.
                sysTemp.TempKey = Guid.NewGuid().ToString("N");
                sysTemp.TempCode = 1;
                sysTemp.CompCode = 1;
                sysTemp.IsAble =1 ;
                sysTemp.TempContent = "";
                sysTemp.OldId = 1;
                sysTemp.Systag = 1;
                //添加
                sysTemp.Id = Guid.NewGuid();
                _mService.InsertSysTemp(sysTemp);
                _logger.InsertLog(MasterId,BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加短信模板", "模板" + sysTemp.TempName + "添加成功！");
            }
            else
            {
                //修改
                var entity = _mService.GetById(sysTemp.Id);
                entity.TempName = sysTemp.TempName;
                entity.TempType = sysTemp.TempType;
                entity.TempContent = sysTemp.TempContent;
                entity.IsAble = sysTemp.IsAble;
                _mService.UpdateSysTemp(entity);
                _logger.InsertLog(MasterId,BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改短信模板", "模板" + sysTemp.TempName + "修改成功！");
            }
            return Json("1", JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// 多条数据发送数据
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="input"></param>
        /// <param name="isreplace"></param>
        /// <returns></returns>
        public JsonResult ReplaceTemplate(Guid[] ids, string input, bool isreplace = true)
        {
            // The count check sits inside the lock, so two first calls cannot both run Init and
            // hit a duplicate-key exception.
            lock (kv)
            {
                if (kv.Count == 0)
                {
                    Init();
                }
            }
            // One row per selected member, with the columns named in kv.
            DataTable list = _mcService.GetAllByIds(ids);
            Dictionary<string, string> temp = new Dictionary<string, string>();
            // Turns input into a format string and returns the placeholder labels in order. Each
            // label must be a key of kv, or the lookup below throws KeyNotFoundException.
            List<string> replaceStr = StringUtil.ReplaceTemplate(ref input, true);
            List<string> content =new List<string>();
            for (int i = 0; i < list.Rows.Count; i++)
            {
                content = new List<string>();
                string msg = input;
                foreach (string item in replaceStr)
                {
                    // The label's column is read from row i, and its value becomes the next format
                    // argument. For example, a "手机号" label reads the Mobile column.
                    string str = kv[item];
                    content.Add(list.Rows[i][str].ToString());
                }
                    msg = string.Format(msg, content.ToArray());
                // Keyed by mobile number, so a later row with the same number overwrites the
                // earlier message.
                temp[list.Rows[i]["Mobile"].ToString()] = msg;
            }
            {
                string flag = "";
                //进行短信发送sms
                string res = SmsUtil.SendSms(out flag, SmsType.Ad, temp);
                return Json(new { flag = flag, info = res }, JsonRequestBehavior.AllowGet);
            }
        }
        [HttpPost]
        public JsonResult Del(Guid id)
        {
            // Returns 1 on success and 0 if either the delete or the log write throws.
            int code =1;// 0不能修改
            try
            {
                //删除逻辑
                _mService.DeleteById(id);
                _logger.InsertLog(MasterId,BrisaTec.Core.Domain.Logging.LogLevel.Information, "删除短信模板", "模板id" + id + "删除成功！");
            }
            catch
            {
                code = 0;
            }
            return Json(code, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        ///编辑
        /// </summary>
        public JsonResult Get(Guid id)
        {
            // Returns a null JSON body when no template has that id.
            return Json(_mService.GetById(id), JsonRequestBehavior.AllowGet);
        }
    }
}
