/*
 * Serves JSON endpoints for member cards: paged and filtered lists, single-card lookups, insert,
 * update, delete and a recharge flow. Each action hands storage to the injected services. Save and
 * SaveMoney also read the first system-arguments record to decide which SMS notices SmsUtil sends.
 * Both resolve the acting operator from the "u" cookie through the master service. SaveMoney
 * writes in a fixed order: a pay log, then optional point logs, then the card update and a money
 * log, and finally a referral bonus for the card whose Id is stored in ExtTree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Gift;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;
using Newtonsoft.Json;
using BrisaTec.Services.Setup;

namespace SoldaVio.Areas.Member.Controllers
{
    /// <summary>
    /// MasterId, passed to every logger call here, is inherited from BaseHqController.
    /// </summary>
    public class MemberController : BaseHqController
    {
        /// <summary>
        /// Each field is set once from the matching constructor argument and is readonly
        /// afterwards.
        /// </summary>
        private readonly IPayCountListService _pcService;
        private readonly IPointLogService _plService;
        private readonly IOrderLogService _olService;
        private readonly IGiftLogService _glService;
        private readonly IMemCardService _mService;
        private readonly IPayLogService _psService;
        private readonly IMasterService _mrService;
        private readonly IMemLevelService _llService;
        private readonly ILogger _logger;
        private readonly IMoneyLogService _moneyService;
        private readonly ISysArgumentsService _sysService;
        public MemberController(IPayLogService psService, IMasterService mrService, IMemLevelService llService, IGiftLogService glService, ILogger logger, IOrderLogService olService, IPointLogService plService, IPayCountListService pcService, IMemCardService mService, IMoneyLogService moneyService, ISysArgumentsService sysService)
        {
            _sysService = sysService;
            _pcService = pcService;
            _psService = psService;
            _mrService = mrService;
            _llService = llService;
            _logger = logger;
            _plService = plService;
            _olService = olService;
            _glService = glService;
            _mService = mService;
            _moneyService = moneyService;
        }

        /// <summary>
        /// POST-only first page with no filter: the service takes skip before page size, so 0 is
        /// the skip and 10 the page size.
        /// </summary>
        [HttpPost]
        public JsonResult Index()
        {

            var pagedList = _mService.GetAllCustomers(null, null, 0, 10);
            return Json(new
            {
                total = pagedList.TotalCount,
                rows = pagedList
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// GET requests reach this overload, since the other Index is POST-only. Arguments go in
        /// skip-then-size order, so ps=20 and sk=40 become GetAllCustomers(CardId, CardName, 40,
        /// 20).
        /// </summary>
        public JsonResult Index(int ps, int sk, string CardId, string CardName)
        {


            var pagedList = _mService.GetAllCustomers(CardId, CardName, sk, ps);

            return Json(new
            {
                total = pagedList.TotalCount,
                rows = pagedList
            }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public void BatchInert()
        {
            // The payload is the first form field, read as a JSON array of MemCard. The request
            // must carry at least one form field, and that field must be valid JSON for the list
            // type, or this throws before anything is inserted.
            var json = Request.Form[0];

            var members = JsonConvert.DeserializeObject<List<MemCard>>(json);
            _mService.BatchInsert(members);
        }





        public JsonResult getMobileIndex(int ps, int sk)
        {

            // Same skip/page-size order and {total, rows} shape as Index.
            var pagedList = _mService.GetMobileCustomers(sk, ps);

            return Json(new
            {
                total = pagedList.TotalCount,
                rows = pagedList
            }, JsonRequestBehavior.AllowGet);
        }







        [HttpPost]
        public JsonResult CustomerById(Guid id)
        {


            // Looks up by the Guid key; the JSON body is whatever GetById returns, including when
            // nothing matches.
            return Json(_mService.GetById(id), JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult CustomerByCardId(string id)
        {


            // Looks up by the card number string rather than by the Guid key.
            return Json(_mService.GetByCardId(id), JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult CustomerByMobile(string Mobile)
        {


            return Json(_mService.GetByMobile(Mobile), JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult RefererCardId(string id)
        {


            // This and RefererCard below pass the same string to two different service methods;
            // only RefererCard also answers GET.
            return Json(_mService.RefererCardId(id), JsonRequestBehavior.AllowGet);
        }


        [HttpPost]
        public JsonResult GetByLevelid(Guid Levelid)
        {


            return Json(_mService.GetByLevelid(Levelid), JsonRequestBehavior.AllowGet);
        }


        public JsonResult RefererCard(string id)
        {
            var getRefererCardId = _mService.RefererCard(id);

            return Json(getRefererCardId, JsonRequestBehavior.AllowGet);
        }

        public ActionResult RefView()
        {
            ViewBag.test = "asdfadsf";
            return View();

        }




        [HttpPost]
        public JsonResult SaveCardId(MemCard memCard)
        {
            // Changes only the card number of an existing card. Every other posted field is
            // ignored, and the response echoes the posted object, not the stored one.
            var obj = _mService.GetById(memCard.Id);
            var getpaycount = _pcService.GetCardId(memCard.CardId);

            var getplog = _plService.GetCardId(memCard.CardId);

            var getorderlog = _olService.GetCardId(memCard.CardId);

            var getgiftlog = _glService.GetCardId(memCard.CardId);

            var getmoneylog = _moneyService.GetCardId(memCard.CardId);

            obj.CardId = memCard.CardId;
            _mService.UpdateMemCard(obj);
            return Json(memCard, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Inserts when the posted Id is Guid.Empty; otherwise copies a fixed set of fields onto
        /// the stored card. On update, type picks the SMS, if any: 1 card number change, 2
        /// extension, 3 password reset, 4 state change. Null or any other value sends none. The
        /// response carries the card Id as acctno and the last SmsUtil message as sendresult, which
        /// stays empty when no SMS is sent.
        /// </summary>
        [HttpPost]
        //添加功能的
        public JsonResult Save(MemCard memCard, int? type)
        {
            // Falling back to a new SysArguments lets the flag checks below run without a null
            // test.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();
            // The operator Id is the "u" cookie value parsed as a Guid. A missing cookie or a
            // non-Guid value throws before any write.
            var master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            var sendResult = Guid.Empty;
            var sendMsg = "";
            if (memCard.Id == Guid.Empty)
            {
                // New cards get the current time and fresh random CompId and ShopId values;
                // PassDate and Birthday keep the posted values.
                memCard.LastBuy = DateTime.Now;
                memCard.PassDate = memCard.PassDate;
                memCard.Birthday = memCard.Birthday;
                memCard.CreateTime = DateTime.Now;
                memCard.CompId = System.Guid.NewGuid();
                memCard.ShopId = System.Guid.NewGuid();

                memCard.MasterName = master.MasterName;
                memCard.MasterId = master.Id;
                // The Id is assigned before the insert so that it can be returned as acctno.
                memCard.Id = System.Guid.NewGuid();
                _mService.InsertMemCard(memCard);

                /*判断短信是否开启*/
                if (sysArguments.IsSmsMemRef == 1 && sysArguments.IsSystemSms == 1 && !String.IsNullOrWhiteSpace(memCard.RefererCardId))
                {
                    // The referrer is found by card number, and only when the referral flag and
                    // the global IsSystemSms switch are both 1 and a referrer card number was
                    // posted.
                    var refMem = _mService.GetByCardId(memCard.RefererCardId);
                    //推荐人不存在或没有手机号时不发
                    if (refMem != null && !String.IsNullOrEmpty(refMem.Mobile))
                    {
                        // SmsUtil takes a map from mobile number to message text; here it holds a
                        // single entry.
                        var mb = new Dictionary<string, string>();
                        mb.Add(refMem.Mobile, memCard.CardName + "会员推荐，新的推荐人姓名为：" + memCard.CardName + "。");
                        SmsUtil.SendSms(out sendMsg, SmsType.Event, mb);
                    }
                } sendResult = memCard.Id;
                _logger.InsertLog(MasterId, LogLevel.Information, "会员添加成功",
                       "会员" + memCard.CardName + "添加成功！");
                // The registration SMS goes to the new member's own mobile. A second SendSms
                // overwrites sendMsg, so the response reports only the last send.
                if (sysArguments.IsSmsMemReg == 1 && sysArguments.IsSystemSms == 1)
                {
                    var tempData = new Dictionary<string, string>();
                    tempData.Add(memCard.Mobile, memCard.CardName + "注册成功！！！");
                    SmsUtil.SendSms(out sendMsg, SmsType.Event, tempData);
                }
            }
            else
            {
                // The update path copies exactly the fields below. Fields not listed, such as
                // Money, Point, TotalPay, LastBuy and MasterId, keep their stored values.
                var obj = _mService.GetById(memCard.Id);
                obj.PassDate = memCard.PassDate;
                obj.Address = memCard.Address;
                obj.Province = memCard.Province;
                obj.City = memCard.City;
                obj.Area = memCard.Area;
                obj.Avatar = memCard.Avatar;
                obj.Birthday = memCard.Birthday;
                obj.CardName = memCard.CardName;
                obj.State = memCard.State;
                obj.Mobile = memCard.Mobile;
                obj.PassWord = memCard.PassWord;
                obj.Sex = memCard.Sex;
                obj.RefererCardId = memCard.RefererCardId;
                obj.Level = memCard.Level;
                obj.CardId = memCard.CardId;
                obj.IdentityCode = memCard.IdentityCode;
                obj.RefererName = memCard.RefererName;
                obj.Referer = memCard.Referer;
                obj.ExtTree = memCard.ExtTree;
                _mService.UpdateMemCard(obj);
                sendResult = obj.Id;
                /*判断短信是否开启*/
                switch (type)
                {
                    // Each case sends only when its own flag and IsSystemSms are both 1. The text
                    // is built from the already updated stored card, so it shows the new values.
                    case 1:
                        if (sysArguments.IsSmsMemChangecard == 1 && sysArguments.IsSystemSms == 1)
                        {
                            var mb1 = new Dictionary<string, string>();
                            mb1.Add(obj.Mobile, obj.CardName + "更改卡号成功，您的新卡号为" + obj.CardId + "。");
                            SmsUtil.SendSms(out sendMsg, SmsType.Event, mb1);
                        }
                        break;
                    case 2:
                        if (sysArguments.IsSmsMemPostponedt == 1 && sysArguments.IsSystemSms == 1)
                        {
                            var mb2 = new Dictionary<string, string>();
                            // PassDate is concatenated using its default ToString formatting.
                            mb2.Add(obj.Mobile, obj.CardName + "延期成功，您的到期时间为" + obj.PassDate + "。");
                            SmsUtil.SendSms(out sendMsg, SmsType.Event, mb2);
                        }
                        break;
                    case 3:
                        if (sysArguments.IsSmsMemPwdReset == 1 && sysArguments.IsSystemSms == 1)
                        {
                            var mb3 = new Dictionary<string, string>();
                            mb3.Add(obj.Mobile, obj.CardName + "修改密码成功，您的新密码为" + obj.PassWord + "。");
                            SmsUtil.SendSms(out sendMsg, SmsType.Event, mb3);
                        }
                        break;
                    case 4:
                        if (sysArguments.IsSmsMemLossLock == 1 && sysArguments.IsSystemSms == 1)
                        {
                            var state = "";
                            // State codes 0, 1 and 2 map to normal, locked and reported lost; any
                            // other code leaves the label empty.
                            switch (obj.State)
                            {
                                case 0:
                                    state = "正常";
                                    break;
                                case 1:
                                    state = "锁定";
                                    break;
                                case 2:
                                    state = "挂失";
                                    break;
                            }
                            var mb4 = new Dictionary<string, string>();
                            mb4.Add(obj.Mobile, obj.CardName + "修改状态成功，您的状态为" + state + "。");
                            SmsUtil.SendSms(out sendMsg, SmsType.Event, mb4);
                        }
                        break;
                }
                // The same log text is written for every update, whatever type was.
                _logger.InsertLog(MasterId, LogLevel.Information, "会员修改成功",
                       obj.CardName + "修改包括：更改状态，修改密码，会员延期");
            }


            return Json(new
            {
                acctno = sendResult,
                sendresult = sendMsg
            }, JsonRequestBehavior.AllowGet);
        }


        //充值的
        [HttpPost]
        public JsonResult SaveMoney(MemCard memCard, int SumMoney, Guid? MemberLevelId, int AddPoint, string ChangeInfo)
        {
            // Recharge adds SumMoney to the balance and TotalPay, optionally adds AddPoint points
            // and sets a new level, and records a pay log and a money log with one shared
            // BillCode. Example: balance 100, points 20, SumMoney 50, AddPoint 5 gives a money log
            // of 100 to 150 and a point log of 20 to 25.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();
            /*充值操作主表*/
            var master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            var moneyLog = new MoneyLog();
            var payLog = new PayLog();
            // cardUser is loaded once and changed in memory by the steps below; it is saved once,
            // after the balance, points and TotalPay are set.
            var cardUser = _mService.GetById(memCard.Id);
            moneyLog.MemId = cardUser.Id;
            moneyLog.CardId = cardUser.CardId;
            moneyLog.CardName = cardUser.CardName;
            // BillCode is the local time formatted to the millisecond (yyyyMMddHHmmssfff, 17
            // digits); the pay log reuses it.
            moneyLog.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            /*充值操作日志（支付日志）*/
            payLog.BillCode = moneyLog.BillCode;
            payLog.Id = Guid.NewGuid();
            payLog.MemId = cardUser.Id;
            payLog.CardId = cardUser.CardId;
            payLog.CardName = cardUser.CardName;

            // The whole amount is booked as cash: PayMoney, RealMoney and PayCash all equal
            // SumMoney, PayUnion is 0 and no privilege is recorded.
            payLog.PayMoney = SumMoney;
            payLog.RealMoney = SumMoney;
            payLog.PrivilegeName = "";
            payLog.PrivilegeInfo = "";
            payLog.PayUnion = 0;
            payLog.PayCash = SumMoney;
            payLog.Remark = ChangeInfo;
            payLog.CreateTime = DateTime.Now;
            payLog.CompId = System.Guid.NewGuid();
            payLog.ShopId = System.Guid.NewGuid();
            payLog.MasterName = master.MasterName;
            payLog.MasterId = master.Id;


            // The pay log is stored before any card change, so it already exists if a later step
            // throws.
            _psService.InsertPayLog(payLog);


            var sendMsg = "";
            // The level changes only when a MemberLevelId is posted. The level is loaded only for
            // the SMS, while the new Level is set whether or not the SMS flags are on.
            if (MemberLevelId != null)
            {

                if (sysArguments.IsSmsMemRelegation == 1 && sysArguments.IsSystemSms == 1)
                {
                    var mb = new Dictionary<string, string>();
                    var levelvip = _llService.GetById((Guid)MemberLevelId);
                    mb.Add(cardUser.Mobile, cardUser.CardName + "等级变动，您的新等级为" + levelvip.LevelName + "。");
                    SmsUtil.SendSms(out sendMsg, SmsType.Event, mb);
                }

                cardUser.Level = (Guid)MemberLevelId;
            }



            /*充值操作日志（记录钱的操作）*/
            moneyLog.StartMoney = cardUser.Money;
            // PointType 1 marks this money log as a recharge entry.
            moneyLog.Id = Guid.NewGuid();
            moneyLog.ChangeMoney = SumMoney;
            moneyLog.PointType = 1;
            moneyLog.ChangeInfo = ChangeInfo;
            moneyLog.CreateTime = DateTime.Now;
            // This placeholder is overwritten three lines below by the operator's name.
            moneyLog.MasterName = "1";
            moneyLog.CompId = Guid.NewGuid();
            moneyLog.ShopId = Guid.NewGuid();
            moneyLog.MasterName = master.MasterName;
            moneyLog.MasterId = master.Id;
            // The balance rises here, after StartMoney has captured the old value and before
            // EndMoney captures the new one.
            cardUser.Money = cardUser.Money + SumMoney;
            moneyLog.EndMoney = cardUser.Money;

            /*充值操作日志（记录积分的操作）*/
            if (AddPoint != 0)
            {
                // The member's point log uses PointType 2 and the operator's ShopId, while the pay
                // and money logs get random ShopIds. EndPoint is computed before cardUser.Point is
                // increased.
                var pointLog = new PointLog();
                pointLog.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                pointLog.MemId = cardUser.Id;
                pointLog.CardId = cardUser.CardId;
                pointLog.CardName = cardUser.CardName;
                pointLog.StartPoint = cardUser.Point;
                pointLog.ChangePoint = AddPoint;
                pointLog.EndPoint = cardUser.Point + AddPoint;
                pointLog.PointType = 2;
                pointLog.ChangeInfo = ChangeInfo;
                pointLog.CompId = Guid.NewGuid();
                pointLog.ShopId = master.ShopId;//操作员所在店铺
                pointLog.CreateTime = DateTime.Now;
                pointLog.MasterName = master.MasterName;
                pointLog.MasterId = master.Id;
                pointLog.Id = Guid.NewGuid();
                _plService.InsertPointLog(pointLog);
                cardUser.Point = cardUser.Point + AddPoint;
            }

            // The card is updated before the money log is inserted.
            cardUser.TotalPay = cardUser.TotalPay + SumMoney;
            _mService.UpdateMemCard(cardUser);
            _moneyService.InsertMoneyLog(moneyLog);

            if (sysArguments.IsSmsMemRecharge == 1 && sysArguments.IsSystemSms == 1)
            {
                var mb = new Dictionary<string, string>();
                // The text reports the balance after the recharge has been added.
                mb.Add(cardUser.Mobile, cardUser.CardName + "充值成功，充值金额" + SumMoney + "，余额为：" + cardUser.Money + "。");
                SmsUtil.SendSms(out sendMsg, SmsType.Event, mb);
            }


            /*如果该会员存在户主信息给户主赠送积分或金额*/
            if (cardUser.ExtTree != null)
            {


                // ExtTree must hold another card's Guid as a string, because it is parsed and
                // loaded by Id. Any non-null value that is not a Guid throws here, after the
                // recharge has already been saved.
                var vmoney = 0;
                var vpoint = 0;
                var userCardRef = _mService.GetById(Guid.Parse(cardUser.ExtTree));

                if (sysArguments.RecommendMoney == 1)
                {

                    // A bonus is computed only when RecommendMoney is 1. Condition 0 grants
                    // IstuijiansongjifenMoney once if SumMoney reaches RecommendFixedMoney.
                    // Condition 1 grants SumMoney times that value. Any other condition grants
                    // nothing.
                    switch (sysArguments.RecommendConditionsMoney)
                    {
                        case 0:



                            if (sysArguments.RecommendFixedMoney <= SumMoney)
                            {


                                // RecommendTypeMoney 0 pays the bonus as points and 1 as money.
                                // Other values leave both at zero, so at most one of vpoint and
                                // vmoney ends up nonzero.
                                switch (sysArguments.RecommendTypeMoney)
                                {
                                    case 0:
                                        vpoint = vpoint + (int)sysArguments.IstuijiansongjifenMoney;
                                        break;
                                    case 1:
                                        vmoney = vmoney + (int)sysArguments.IstuijiansongjifenMoney;
                                        break;
                                }

                            }
                            break;

                        case 1:
                            switch (sysArguments.RecommendTypeMoney)
                            {
                                case 0:
                                    // The product is truncated to int: SumMoney 200 with a rate of
                                    // 0.05 gives vpoint = 10, and SumMoney 30 with the same rate
                                    // gives 1.
                                    vpoint = vpoint + (int)(SumMoney * sysArguments.IstuijiansongjifenMoney);

                                    break;

                                case 1:
                                    vmoney = vmoney + (int)(SumMoney * sysArguments.IstuijiansongjifenMoney);
                                    break;
                            }
                            break;
                    }

                }



                if (sysArguments.IsPinMemConsumeRef == 1 && sysArguments.IsSystemSms == 1)
                {
                    // Both lines target the referrer's mobile. Only one of them is added, because
                    // only one bonus can be nonzero. When neither is, SendSms still receives an
                    // empty map.
                    var mb = new Dictionary<string, string>();
                    if (vmoney != 0)
                    {
                        mb.Add(userCardRef.Mobile, "会员推荐赠送金额推荐人" + cardUser.CardName + "本次充值了" + SumMoney + "元，您获赠金额：" + vmoney);
                    }
                    if (vpoint != 0)
                    {
                        mb.Add(userCardRef.Mobile, "会员推荐赠送积分推荐人" + cardUser.CardName + "本次充值了" + SumMoney + "元，您获赠积分：" + vpoint);
                    }
                    SmsUtil.SendSms(out sendMsg, SmsType.Event, mb);
                }
                if (vmoney != 0)
                {
                    _logger.InsertLog(MasterId, LogLevel.Information, "会员推荐赠送金额",
                     "推荐人" + cardUser.CardName + "本次充值了" + SumMoney + "元，您获赠金额：" + vmoney);
                }
                if (vpoint != 0)
                {
                    _logger.InsertLog(MasterId, LogLevel.Information, "会员推荐赠送积分",
                       "推荐人" + cardUser.CardName + "本次充值了" + SumMoney + "元，您赠送积分：" + vpoint);
                }


                // The referrer's point log uses PointType 9 and starts from the referrer's current
                // points.
                if (vpoint != 0)
                {
                    var pointLog = new PointLog();
                    pointLog.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    pointLog.MemId = userCardRef.Id;
                    pointLog.CardId = userCardRef.CardId;
                    pointLog.CardName = userCardRef.CardName;
                    pointLog.StartPoint = userCardRef.Point;
                    pointLog.ChangePoint = vpoint;
                    pointLog.EndPoint = userCardRef.Point + vpoint;
                    pointLog.PointType = 9;
                    pointLog.ChangeInfo = ChangeInfo;
                    pointLog.CompId = Guid.NewGuid();
                    pointLog.ShopId = master.ShopId;//操作员所在店铺
                    pointLog.CreateTime = DateTime.Now;
                    pointLog.MasterName = master.MasterName;
                    pointLog.MasterId = master.Id;
                    pointLog.Id = Guid.NewGuid();
                    _plService.InsertPointLog(pointLog);
                    userCardRef.Point = userCardRef.Point + vpoint;
                }


                // The money bonus changes only the balance and writes no money log. The referrer
                // card is updated even when both bonuses are zero.
                userCardRef.Money = userCardRef.Money + vmoney;
                _mService.UpdateMemCard(userCardRef);
            }

            // Returns the updated card, the BillCode shared by the pay and money logs, and the
            // result of the last SMS send.
            return Json(new
            {
                obj = cardUser,
                ftn = moneyLog.BillCode,
                sendresult = sendMsg
            }, JsonRequestBehavior.AllowGet);
        }





        [HttpPost]
        public JsonResult DeleteCustomer(Guid id)
        {
            // The card is loaded first because the delete takes the entity. The response is 1
            // whenever no exception occurs.
            var o = _mService.GetById(id);

            _mService.DeleteCustomer(o);

            return Json(1, JsonRequestBehavior.AllowGet);
        }
         [HttpPost]
        public JsonResult GetMemCardCustomers(int ps, int sk, MemCard memCard)
        {

            // Filter values come from the posted MemCard, in the same skip/page-size order as
            // Index.
            var pagedList = _mService.GetMemCardCustomers(memCard, sk, ps);
            return Json(new
            {
                total = pagedList.TotalCount,
                rows = pagedList
            }, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetAllPassDate(DateTime date)
        {
            // Only the number of matching cards is returned, not the cards themselves.
            var passdate = _mService.GetAllPassDate(date);


            return Json(passdate.Count(), JsonRequestBehavior.AllowGet);
        }

        public JsonResult CheckUnique(int id, string property, string value)
        {
            // The uniqueness check is made on value; the reply has the shape {ok: result}.
            var result = _mService.CheckUnique(value);
            return Json(new { ok = result }, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetaAllID()
        {

            // Returns every card number in one unpaged list.
            var getaAllId = _mService.GetAllCardIds();

            return Json(getaAllId, JsonRequestBehavior.AllowGet);

        }
    }
}
