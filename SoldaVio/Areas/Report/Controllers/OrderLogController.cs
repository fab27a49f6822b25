/*
 * Handles member checkout, held orders, returns, point-to-balance exchanges, report queries and
 * spreadsheet exports, answering with JSON or an .xls file name. The two checkout actions change
 * the member card's balance, points, level and TotalBuy, write point and money ledger rows, redeem
 * a coupon, credit a referrer and insert the OrderLog header. SaveReturn reverses these line by
 * line and then once per order. PointBd writes a point ledger row from the card's current Point,
 * so it has to run before that field changes. The operator comes from the "u" cookie, and each
 * export helper builds an NPOI workbook under ~/uploads.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Goods;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Setup;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
namespace SoldaVio.Areas.Report.Controllers
{
    /// <summary>
    /// MVC controller in the Report area. Its JSON results use JsonRequestBehavior.DenyGet, so the
    /// framework refuses to send them in reply to a GET request.
    /// </summary>
    public class OrderLogController : BaseHqController
    {

        /// <summary>
        /// Service for OrderLog headers: checkout inserts, the revoke flag set by returns,
        /// held-order lookup and deletion, and most report queries.
        /// </summary>
        public readonly IOrderLogService _olService;
        /// <summary>
        /// Service for OrderDetail lines: checkout inserts one per item, returns update them, and
        /// lookups and deletes go by bill code.
        /// </summary>
        public readonly IOrderDetailService _odService;
        /// <summary>
        /// Service for goods records. Their Count stock changes on sale, on return and when a held
        /// order is replaced.
        /// </summary>
        public readonly IGoodsInfoService _gsService;
        public readonly IPayCountLogService _pgService;
        public readonly IPayLogService _psService;
        /// <summary>
        /// Service for PayCountList rows, which hold a member's bought and remaining counts for one
        /// goods item.
        /// </summary>
        public readonly IPayCountListService _ptService;
        /// <summary>
        /// Service for member cards. Checkout, return and exchange load and save the member, and
        /// the referrer is loaded through it as well.
        /// </summary>
        public readonly IMemCardService _msService;
        /// <summary>
        /// Service for GoodsReturn rows. SaveReturn writes one per returned line and
        /// GetByOrderTypes queries them.
        /// </summary>
        public readonly IGoodsReturnService _grService;
        public readonly IActivityService _asService;
        /// <summary>
        /// Service used by SelectAllqueryPack.
        /// </summary>
        private readonly IGoodsPackageLogService _plService;

        /// <summary>
        /// Service for coupon definitions. Their cSingledayUseNum and cUsedNum counters rise by one
        /// on each redemption.
        /// </summary>
        private readonly ICouponsService _csService;
        /// <summary>
        /// Service for coupons issued to members. They are found by the member's mobile together
        /// with the coupon number.
        /// </summary>
        private readonly ICouponsListService _clService;
        /// <summary>
        /// Service for the MoneyLog balance ledger.
        /// </summary>
        private readonly IMoneyLogService _myService;
        /// <summary>
        /// Service for MoneyPointLog exchange records. SaveMoneyPoint inserts them and
        /// GetMoneyPoint queries them.
        /// </summary>
        private readonly IMoneyPointLogService _mlService;
        /// <summary>
        /// Service for MemLevel lookups. These supply level names for SMS text and the discount and
        /// point rates per line.
        /// </summary>
        private readonly IMemLevelService _llService;
        /// <summary>
        /// Service for Master operators. Each mutating action loads the operator from the GUID in
        /// the "u" cookie.
        /// </summary>
        private readonly IMasterService _mrService;
        private readonly ILogger _logger;
        /// <summary>
        /// Service for the PointLog ledger. Save, PointBd and SaveMoneyPoint insert rows through
        /// it, and ComprehensiveLog reads them.
        /// </summary>
        private readonly IPointLogService _miService;
        /// <summary>
        /// Service for SysArguments. Callers fall back to a new SysArguments when GetTopOne returns
        /// null, so the flag checks never dereference null.
        /// </summary>
        private readonly ISysArgumentsService _sysService;

        /// <summary>
        /// Receives every service by injection and stores each one in its matching field. It does
        /// no other work.
        /// </summary>
        public OrderLogController(IGoodsPackageLogService plService, IPayLogService psService, IMasterService mrService, IMemLevelService llService, ICouponsListService clService, ICouponsService csService, IMoneyPointLogService mlService, ILogger logger, IPointLogService miService, IMoneyLogService myService,
        IActivityService asService, IGoodsReturnService grService, IMemCardService msService, IPayCountListService ptService, IPayCountLogService pgService, IOrderLogService olService, IOrderDetailService odService, IGoodsInfoService gsService, ISysArgumentsService sysService)
        {
            this._sysService = sysService;
            this._plService = plService;
            this._grService = grService;
            this._mrService = mrService;
            this._psService = psService;
            this._clService = clService;
            this._llService = llService;
            this._csService = csService;
            this._logger = logger;
            this._asService = asService;
            this._pgService = pgService;
            this._ptService = ptService;
            this._olService = olService;
            this._odService = odService;
            this._gsService = gsService;
            this._msService = msService;
            this._miService = miService;
            this._myService = myService;
            this._mlService = mlService;
        }
        public ActionResult Index(int ps, int sk)
        {
            // Passes null as the first argument and forwards sk and ps unchanged. It returns the
            // page together with its TotalCount.
            var datas = _olService.GetAllOrderLogs(null, sk, ps);
            return Json(new { totalCount = datas.TotalCount, datas }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 会员消费
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult Save(MemCard good, double TotalMoney, double DiscountMoney, double ActivityMoney, double ActivityPoint, double Cash, double PayUnion, Guid? MemberLevelId, double TotalPoint, string TotalRemark, string cNo)
        {
            // Quick consumption. DiscountMoney is the amount due, Cash and PayUnion are paid at
            // the counter, and any shortfall comes off the card balance. The steps run in this
            // order: level change with its SMS, TotalBuy, point ledger, balance ledger, coupon,
            // card save, order insert, consumption SMS, referrer reward and operation log.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();
            var member = _msService.GetById(good.Id);
            MemLevel memLevel = _llService.GetById(member.Level);
            // The operator Id comes from the "u" cookie. A missing cookie makes the indexer return
            // null, and a value that is not a GUID makes Guid.Parse throw FormatException. Either
            // way nothing has been saved yet.
            Master master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            // Each SendSms call overwrites this with its out value, so the client receives the
            // outcome of the last SMS sent, or an empty string when none was sent.
            string result = "";
            // The card numbered 0000 is excluded here and from the point grant below. Its balance
            // and TotalBuy still change.
            if (MemberLevelId != null && member.CardId != "0000")//如果卡号是0000,则不允许改
            {
                member.Level = (Guid)MemberLevelId;
                //消费等级变化发送短信
                if (sysArguments.IsSmsMemRelegation == 1 && sysArguments.IsSystemSms == 1)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    // The level is reloaded after the assignment, so the SMS names the new level
                    // rather than the one loaded at the start.
                    var ml = _llService.GetById(member.Level);
                    dic.Add(member.Mobile, member.CardName + "等级变动，您的新等级为" + ml.LevelName + "。");
                    SmsUtil.SendSms(out result, SmsType.Event, dic);
                }
            }
            // TotalBuy grows by the pre-discount TotalMoney, not by DiscountMoney.
            member.TotalBuy += (decimal)TotalMoney;
            OrderLog ol = new OrderLog();
            // BillCode is local time to the millisecond, 17 digits long. The point log, money log
            // and coupon below copy it, which ties them to this order.
            ol.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            // Points are logged here rather than through PointBd so that the ledger row shares
            // this order's BillCode. A TotalPoint of zero or less writes nothing.
            if (TotalPoint > 0 && member.CardId != "0000")
            {
                //记录积分消费日志
                PointLog pointLog = new PointLog();
                pointLog.BillCode = ol.BillCode;
                pointLog.MemId = member.Id;
                pointLog.CardId = member.CardId;
                pointLog.CardName = member.CardName;
                // StartPoint is read before Point is raised. For example, Point 120 and TotalPoint
                // 30 give StartPoint 120, ChangePoint 30 and EndPoint 150.
                pointLog.StartPoint = member.Point;
                pointLog.ChangePoint = (decimal)TotalPoint;
                pointLog.EndPoint = member.Point + (decimal)TotalPoint;
                pointLog.PointType = 3;
                pointLog.ChangeInfo = "";
                pointLog.CreateTime = DateTime.Now;
                pointLog.RevokeTime = DateTime.Now;
                pointLog.CompId = Guid.NewGuid();
                pointLog.ShopId = master.ShopId;//操作员所在店铺
                pointLog.MasterName = master.MasterName;
                pointLog.MasterId = master.Id;
                pointLog.Id = Guid.NewGuid();
                member.Point += (decimal)TotalPoint;
                _miService.InsertPointLog(pointLog);
            }

            // The shortfall is DiscountMoney - Cash - PayUnion. With 100 due, 30 in cash and 20 by
            // union, 50 comes off the balance and becomes PayMoney. When the counter payment
            // covers the bill, nothing is deducted and PayMoney is 0.
            if (DiscountMoney - Cash - PayUnion > 0)
            {
                //剩余的钱进入会员综合账目
                member.Money -= (decimal)(DiscountMoney - Cash - PayUnion);
                ol.PayMoney = (decimal)(DiscountMoney - Cash - PayUnion);
                #region 消费记录多做一条账目消费记录
                MoneyLog moneyLog = new MoneyLog();
                moneyLog.BillCode = ol.BillCode;
                moneyLog.MemId = member.Id;
                moneyLog.CardId = member.CardId;
                moneyLog.CardName = member.CardName;
                // Money has already been reduced, so the start balance is rebuilt by adding the
                // shortfall back. For example, Money 200 falls to 150 and is logged as StartMoney
                // 200, ChangeMoney 50, EndMoney 150.
                moneyLog.StartMoney = member.Money + (decimal)(DiscountMoney - Cash - PayUnion);
                moneyLog.ChangeMoney = (decimal)(DiscountMoney - Cash - PayUnion);
                moneyLog.EndMoney = member.Money;
                moneyLog.PointType = 2;
                moneyLog.ChangeInfo = "";
                moneyLog.CreateTime = System.DateTime.Now;
                moneyLog.CompId = Guid.NewGuid();
                moneyLog.ShopId = Guid.NewGuid();
                moneyLog.MasterName = master.MasterName;
                moneyLog.MasterId = master.Id;
                moneyLog.Id = Guid.NewGuid();
                _myService.InsertMoneyLog(moneyLog);
                #endregion
            }
            else
            {
                ol.PayMoney = 0;
            }

            // A null or empty coupon number skips redemption entirely.
            if (cNo != null && cNo != "")
            {

                //获取优惠券数据
                CouponsList listItem = _clService.GetBycNo(member.Mobile, cNo);
                // The coupon definition is fetched by the number stored on the issued row. It is
                // not fetched by the posted string.
                Coupons itemCou = listItem != null ? _csService.GetBycNo(listItem.cNo) : null;

                //修改优惠券状态
                if (listItem != null)
                {
                    // Redemption adds one to both usage counters, marks the issued coupon used,
                    // stamps the time and binds it to this BillCode. Both rows are saved before
                    // the card and the order.
                    itemCou.cSingledayUseNum += 1;
                    itemCou.cUsedNum += 1;
                    listItem.cUseState = true;
                    // cUseTime is the whole number of seconds from the Unix epoch to DateTime.Now.
                    // Now is local time, so the count includes the server's offset, and the long
                    // cast drops the fraction.
                    var startTime = new DateTime(1970, 1, 1);
                    TimeSpan ts = DateTime.Now - startTime;
                    listItem.cUseTime = (long)ts.TotalSeconds;
                    listItem.cOrderNo = ol.BillCode;
                    //修改优惠券状态
                    _clService.UpdateCouponsList(listItem);
                    _csService.UpdateCoupons(itemCou);
                }
            }
            // The member card is saved here, before the order row exists. The referrer's card is
            // saved separately further down.
            _msService.UpdateCustomer(member);
            // OrderType 1 marks quick consumption; SaveGoodsBuy writes 2. Goods counts, profit and
            // point payment stay 0 because no detail lines are recorded.
            ol.IsResting = 1;
            ol.OrderType = 1;
            ol.HandCode = "0";
            // Identity fields come from the posted card object, not from the member reloaded from
            // storage.
            ol.MemId = good.Id;
            ol.CardId = good.CardId;
            ol.CardName = good.CardName;

            ol.GoodsNum = 0;
            ol.TotalNum = 0;
            ol.TotalMoney = (decimal)TotalMoney;
            ol.PayCash = (decimal)Cash;
            ol.DiscountMoney = (decimal)DiscountMoney;
            ol.TotalPoint = (decimal)TotalPoint;
            ol.PayUnion = (decimal)PayUnion;
            ol.PayPoint = 0;
            ol.PayPointNum = 0;
            ol.Profit = 0;
            ol.Remark = TotalRemark;
            ol.CreateTime = DateTime.Now;
            ol.RevokeTime = DateTime.Now;
            ol.ActivityId = Guid.Empty;
            ol.ActivityPoint = (decimal)ActivityPoint;
            ol.ActivityMoney = (decimal)ActivityMoney;
            // CompId, ShopId and Id each get a fresh GUID. MasterId is parsed from the cookie a
            // second time.
            ol.CompId = Guid.NewGuid();
            ol.ShopId = Guid.NewGuid();
            ol.MasterId = Guid.Parse(Request.Cookies["u"].Value);
            ol.Id = Guid.NewGuid();
            _olService.InsertOrderLog(ol);

            //会员消费
            if (sysArguments.IsSmsMemRapidConsumption == 1 && sysArguments.IsSystemSms == 1)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(member.Mobile, member.CardName + "快速消费成功！消费金额：" + TotalMoney + "元，赠送积分:" + TotalPoint);
                SmsUtil.SendSms(out result, SmsType.Event, dic);
            }


            #region 消费赠送金额推荐人

            //是否存在推荐人
            if (member.ExtTree != null)
            {

                // Both totals start at zero and receive at most one award, because exactly one
                // RecommendType case runs. Any other RecommendConditions or RecommendType value
                // awards nothing.
                decimal recommendMoney = 0;
                decimal recommendPoint = 0;
                //推荐人
                MemCard extTree = _msService.GetById(Guid.Parse(member.ExtTree));
                if (sysArguments.RecommendBuy == 1)//推荐消费
                {
                    switch (sysArguments.RecommendConditions)//消费条件
                    {
                        // Fixed condition: once TotalMoney reaches RecommendFixed, the flat
                        // Istuijiansongjifen value is awarded. With a threshold of 100, a spend of
                        // 150 earns the full value and a spend of 90 earns nothing.
                        case 0://按固定金额
                            if (sysArguments.RecommendFixed <= (decimal)TotalMoney)
                            {
                                switch (sysArguments.RecommendType)//类型
                                {
                                    //送积分
                                    case 0:
                                        recommendPoint += sysArguments.Istuijiansongjifen;
                                        break;
                                    case 1://送金额
                                        recommendMoney += sysArguments.Istuijiansongjifen;
                                        break;
                                }
                            }
                            break;
                        // Proportional condition: the award is TotalMoney × Istuijiansongjifen
                        // with no threshold. For example, 200 × 0.05 gives 10 points, or 10 added
                        // to the balance.
                        case 1://按比例
                            switch (sysArguments.RecommendType)
                            {
                                //送积分
                                case 0:
                                    recommendPoint += (decimal)TotalMoney * sysArguments.Istuijiansongjifen;
                                    break;
                                case 1://送金额
                                    recommendMoney += (decimal)TotalMoney * sysArguments.Istuijiansongjifen;
                                    break;
                            }
                            break;
                    }
                }

                //会员消费后会员推荐人收到的通知消息送金额或送积分
                if (sysArguments.IsSmsMemConsumeRef == 1 && sysArguments.IsSystemSms == 1)
                {
                    // Only one of the two awards can be non-zero, so the referrer's mobile is
                    // never added twice. With neither award, an empty dictionary is still passed
                    // to SendSms.
                    Dictionary<string, string> dic1 = new Dictionary<string, string>();
                    if (recommendMoney != 0)
                    {
                        dic1.Add(extTree.Mobile, "会员推荐赠送金额推荐人" + member.CardName + "本次消费了" + TotalMoney + "元，您获赠金额：" + recommendMoney);
                    }
                    if (recommendPoint != 0)
                    {
                        dic1.Add(extTree.Mobile, "会员推荐赠送积分推荐人" + member.CardName + "本次消费了" + TotalMoney + "元，您获赠积分：" + recommendPoint);
                    }
                    SmsUtil.SendSms(out result, SmsType.Event, dic1);
                }
                // PointBd runs before Point is raised so that its StartPoint is the referrer's
                // total before the award. Type 9 takes PointBd's adding branch.
                extTree.Money += recommendMoney;
                if (recommendPoint != 0)
                {
                    PointBd(9, extTree, recommendPoint, master);
                }
                extTree.Point += recommendPoint;

                // The header keeps the referrer and the amounts, which SaveReturn later reads to
                // reverse them.
                ol.RecommendPoint = recommendPoint;
                ol.RecommendMoeny = recommendMoney;
                ol.RecommendId = Guid.Parse(member.ExtTree);
                if (recommendMoney != 0)
                {
                    _logger.InsertLog(MasterId, LogLevel.Information, "会员推荐赠送金额",
                        "推荐人" + member.CardName + "本次消费了" + TotalMoney + "元，您获赠金额：" + recommendMoney);
                }
                if (recommendPoint != 0)
                {
                    _logger.InsertLog(MasterId, LogLevel.Information, "会员推荐赠送积分",
                       "推荐人" + member.CardName + "本次消费了" + TotalMoney + "元，您获赠积分：" + recommendPoint);
                }
                // Saves the referrer's raised balance and points.
                _msService.UpdateCustomer(extTree);
            }

            // This operation log records DiscountMoney and the two payments, not the pre-discount
            // TotalMoney.
            _logger.InsertLog(MasterId, LogLevel.Information, "会员快速消费成功", "消费金额：" + DiscountMoney + ", 现金：" + Cash + "，银联：" + PayUnion + "，赠送积分：" + TotalPoint);

            return Json(new { memberCard = member, result = result, BillCode = ol.BillCode }, JsonRequestBehavior.DenyGet);

            #endregion


        }

        /// <summary>
        /// 积分变动记录表
        /// </summary>
        /// <param name="PointType"></param>
        /// <param name="md"></param>
        /// <param name="ChangePoint"></param>
        /// <param name="master"></param>
        public void PointBd(byte PointType, MemCard md, decimal ChangePoint, Master master)
        {
            // Writes one PointLog from the card's current Point and leaves the card unchanged, so
            // callers adjust md.Point afterwards. Type 6 subtracts ChangePoint to give EndPoint;
            // every other type adds it. For example, Point 500 with a change of 30 gives 470 for
            // type 6 and 530 otherwise. The row gets its own clock-based BillCode, and ShopId
            // comes from the operator.
            PointLog pointLog = new PointLog();
            pointLog.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            pointLog.MemId = md.Id;
            pointLog.CardId = md.CardId;
            pointLog.CardName = md.CardName;
            pointLog.StartPoint = md.Point;
            pointLog.ChangePoint = ChangePoint;
            if (PointType == 6)
            {
                pointLog.EndPoint = md.Point - ChangePoint;
            }
            else
            {
                pointLog.EndPoint = md.Point + ChangePoint;
            }
            pointLog.PointType = PointType;
            pointLog.ChangeInfo = "";
            pointLog.CreateTime = DateTime.Now;
            pointLog.RevokeTime = DateTime.Now;
            pointLog.CompId = Guid.NewGuid();
            pointLog.ShopId = master.ShopId;//操作员所在店铺
            pointLog.MasterName = master.MasterName;
            pointLog.MasterId = master.Id;
            pointLog.Id = Guid.NewGuid();
            _miService.InsertPointLog(pointLog);
        }


        /// <summary>
        /// 会员消费情况
        /// </summary>
        /// <returns></returns>
        public JsonResult MemGetCurrent(int ps, int sk, bool orderdesc, string orderName, DateTime? mstart, DateTime? mend)
        {
            // Forwards sorting, paging and the optional date range to the service. Note that the
            // service takes sk before ps.
            var datas = _olService.GetAllMemGetCurrent(sk, ps, orderdesc, orderName, mstart, mend);
            return Json(new { totalCount = datas.TotalCount, datas }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 导出商品销售统计
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public string GoodsOutput(List<GoodsPx> point)
        {
            // Resolves the physical uploads folder and writes the posted rows under five column
            // titles. It returns the file name only.
            string dir = Server.MapPath("~/uploads");
            return SaveGoodsFile(dir, point, new string[] { "产品编号", "产品名称", "销售数量", "销售总价", "销售利润" });
        }
        private string SaveGoodsFile(string dir, List<GoodsPx> list, string[] columns = null)
        {
            // The sheet and the file are both named from DateTime.Now.ToString() with spaces,
            // dashes, colons and slashes removed. The digits that remain depend on the server
            // culture's date format.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            // Row 0 is reserved for the column titles.
            var headRow = sheet.CreateRow(0);
            // Every caller in this controller passes titles, so only a call without them reaches
            // this branch.
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {
                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].GoodsCode);
                    row.CreateCell(1).SetCellValue(list[i].GoodsName);
                    row.CreateCell(2).SetCellValue(list[i].Count);
                    row.CreateCell(3).SetCellValue(list[i].SumMoney);
                    row.CreateCell(4).SetCellValue(list[i].SumProfit);
                    i++;
                }

            }
            else
            {

                // Writes one title per header cell. The title array length sets how many header
                // cells exist.
                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Data starts at row 1 because row 0 holds the titles. Item m = i - 1 goes to row
                // i, so a 3-item list fills rows 1 to 3, and a null list leaves only the header.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].GoodsCode);
                        row.CreateCell(1).SetCellValue(list[m].GoodsName);
                        row.CreateCell(2).SetCellValue(list[m].Count);
                        row.CreateCell(3).SetCellValue(list[m].SumMoney);
                        row.CreateCell(4).SetCellValue(list[m].SumProfit);



                    }
                }
            }
            // FileMode.Create replaces any existing file with the same name, so two exports with
            // the same timestamp text share one file.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);
            workbook.Write(file);
            file.Close();
            // Returns the bare name. The folder is the dir the caller resolved.
            return datetimeStr + ".xls";
        }


        /// <summary>
        /// 导出会员消费统计
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        [HttpPost]
        public string MemOutput(List<MemPx> point)
        {
            // Resolves the uploads folder and exports member consumption rows under four titles.
            string dir = Server.MapPath("~/uploads");
            return SaveMemFile(dir, point, new string[] { "会员卡号", "会员姓名", "消费产品总数", "消费总金额" });
        }
        private string SaveMemFile(string dir, List<MemPx> list, string[] columns = null)
        {
            // Same layout as SaveGoodsFile. It writes card number, name, product count and amount
            // per member.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {
                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].CardId);
                    row.CreateCell(1).SetCellValue(list[i].CardName);
                    row.CreateCell(2).SetCellValue(list[i].Count);
                    row.CreateCell(3).SetCellValue(list[i].SumMoney);
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // A null list produces a workbook holding only the header row. Otherwise item m
                // goes to row m + 1.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].CardId);
                        row.CreateCell(1).SetCellValue(list[m].CardName);
                        row.CreateCell(2).SetCellValue(list[m].Count);
                        row.CreateCell(3).SetCellValue(list[m].SumMoney);

                    }
                }
            }
            // Overwrites a same-named file, then returns only its name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";
        }


        /// <summary>
        /// 商品销售情况
        /// </summary>
        /// <returns></returns>
        public JsonResult GoodsGetCurrent(int ps, int sk, bool orderdesc, string orderName, DateTime? mstart, DateTime? mend)
        {
            // Forwards sorting, paging and the date range to the goods sales query and returns the
            // page with its TotalCount.
            var datas = _olService.GoodsGetCurrent(sk, ps, orderdesc, orderName, mstart, mend);
            return Json(new { totalCount = datas.TotalCount, datas }, JsonRequestBehavior.DenyGet);
        }




        /// <summary>
        /// 会员退货
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SaveReturn(Guid MemId, double SumPoint, Guid[] ids, Guid[] goodId, double[] tpoint, int[] counts, double[] cpoint, string passDateChange)
        {
            // Returns lines from one order. ids, goodId and counts are parallel arrays, so
            // counts[i] is the quantity returned for detail ids[i], and goodId[i] names its goods.
            // Each line is refunded to the balance and logged; the activity and referral rewards
            // are then reversed once for the order.
            Master master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            var member = _msService.GetById(MemId);
            decimal returnPoint = 0;
            decimal returnMoney = 0;
            string code = "";
            // An empty ids array skips the loop and leaves code empty for the order lookup below.
            for (int i = 0; i < ids.Length; i++)
            {
                var orderlDetail = _odService.GetById(ids[i]);
                // code keeps the OrderCode of the last line processed. The order-level reversal
                // assumes that every id belongs to that one order.
                code = orderlDetail.OrderCode;
                // A zero LevelJg or LevelJf is treated as 1 so that the refund and profit formulas
                // do not collapse to zero. The adjusted values are saved with the detail.
                if (orderlDetail.LevelJg == 0)
                {
                    orderlDetail.LevelJg = 1;
                }
                if (orderlDetail.LevelJf == 0)
                {
                    orderlDetail.LevelJf = 1;
                }
                // The refund per line is DiscountPrice × count × LevelJg. For example, 20 × 2 ×
                // 0.9 = 36: TotalBuy drops by 36, the balance rises by 36, and the detail's
                // TotalMoney drops by 36.
                member.TotalBuy -= orderlDetail.DiscountPrice * counts[i] * orderlDetail.LevelJg;
                member.Money += orderlDetail.DiscountPrice * counts[i] * orderlDetail.LevelJg;
                returnMoney += orderlDetail.DiscountPrice * counts[i] * orderlDetail.LevelJg;
                //退货修改订单详细表
                orderlDetail.RefundableQty -= counts[i];
                orderlDetail.TotalMoney -= orderlDetail.DiscountPrice * counts[i] * orderlDetail.LevelJg;
                var goods = _gsService.GetById(orderlDetail.GoodsId);
                // Profit falls by count × XPrice × LevelJg, using the goods record's current
                // XPrice.
                orderlDetail.Profit -= (counts[i] * goods.XPrice * orderlDetail.LevelJg);
                _odService.UpdateOrderDetail(orderlDetail);
                //商品的数量
                if (goods.GoodsType == 1)
                {
                    goods.Count = goods.Count + counts[i];
                    _gsService.UpdateGoodsInfo(goods);
                }
                //退次后增加次数
                if (goods.GoodsType == 2)
                {
                    // Type 2 count goods lose the returned count from both the bought and the
                    // remaining totals of the member's row for goodId[i].
                    PayCountList pay = _ptService.GetByGoodsAndMember(goodId[i], MemId);
                    pay.PayCount -= counts[i];
                    pay.SurplusCount -= counts[i];
                    _ptService.UpdatePayCountList(pay);
                }


                #region 退货修改相应的表
                // One GoodsReturn is written per line, holding the refunded money, count × the
                // detail's Point, and passDateChange as its remark.
                GoodsReturn grout = new GoodsReturn();
                grout.MemId = MemId;
                grout.CardName = member.CardName;
                grout.OrderCode = orderlDetail.OrderCode;
                grout.Money = orderlDetail.DiscountPrice * counts[i] * orderlDetail.LevelJg;
                grout.Point = orderlDetail.Point * counts[i];
                grout.CreateTime = DateTime.Now;
                grout.Count = counts[i];
                grout.Remark = passDateChange;
                grout.GoodsName = orderlDetail.GoodsName;
                grout.CompId = Guid.NewGuid();
                grout.ShopId = Guid.NewGuid();
                grout.MasterName = master.MasterName;
                grout.MasterId = master.Id;
                grout.Id = Guid.NewGuid();
                _grService.InsertGoodsReturn(grout);

                #endregion
            }
            //原订单问题
            var orderL = _olService.GetByBillCode(code);
            //判断活动是否以撤销
            if (orderL.RevokeState == null || orderL.RevokeState != 1)
            {
                //退货撤销参加的活动
                //返回赠送金额
                member.Money -= orderL.ActivityMoney;
                //返回赠送积分
                returnPoint += orderL.ActivityPoint;



                //退货消费推荐人赠送的金额和积分
                if (orderL.RecommendId != Guid.Empty)
                {
                    // The referrer's balance and points are reduced by what the order recorded.
                    // The referrer is saved here, separately from the member.
                    var recommender = _msService.GetById(orderL.RecommendId);
                    recommender.Money -= orderL.RecommendMoeny;
                    if (orderL.RecommendPoint != 0)
                    {
                        // PointBd type 6 logs the subtraction before Point changes, so the ledger
                        // starts from the referrer's points before the deduction.
                        PointBd(6, recommender, orderL.RecommendPoint, master);
                    }
                    recommender.Point -= orderL.RecommendPoint;
                    _msService.UpdateMemCard(recommender);
                }

            }

            // SumPoint is converted to decimal through its string form and joins returnPoint. For
            // example, 10 activity points plus a SumPoint of 25 deducts 35 points in one type 6
            // row.
            returnPoint += decimal.Parse(SumPoint.ToString());
            if (returnPoint != 0)
            {
                PointBd(6, member, returnPoint, master);
            }
            // Points are deducted only after PointBd has logged them from the earlier total.
            member.Point -= returnPoint;
            //订单变动
            orderL.RevokeState = 1;
            // The header is saved with the revoke flag before the member card is saved.
            _olService.UpdateOrderLog(orderL);
            _msService.UpdateMemCard(member);
            //会员退货成功
            _logger.InsertLog(MasterId, LogLevel.Information, "会员退货成功", "消费金额：" + returnMoney + "，扣除积分：" + returnPoint);
            // Answers 1 on success; there is no other return value.
            return Json(1, JsonRequestBehavior.DenyGet);
        }


        /// <summary>
        /// 次数变化
        /// </summary>
        /// <returns></returns>
        public JsonResult payCountBl(Guid[] tid, int[] TypeCount, Guid id)
        {

            // Passes the ids, the counts and the member Id to GetByBillReturn and returns its
            // list.
            List<PayCountList> list = _ptService.GetByBillReturn(tid, id, TypeCount);
            return Json(list, JsonRequestBehavior.DenyGet);

        }

        /// <summary>
        /// 获取该会员挂单
        /// </summary>
        /// <returns></returns>
        public JsonResult selGoodsBuy(Guid MemId)
        {
            //获取挂单
            OrderLog ol = _olService.GetMemId(MemId, 0);
            // od stays null when GetMemId(MemId, 0) finds no order, so the client receives JSON
            // null. Otherwise the detail rows of that bill are fetched with 0 and 100 as paging
            // arguments.
            IPagedList<OrderDetail> od = null;
            if (ol != null)
            {
                od = _odService.GetByBillCode(ol.BillCode, 0, 100);
            }
            return Json(od, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 挂单购买
        /// </summary>
        /// <returns></returns>
        public JsonResult SaveGoodsBuy(MemCard memCard, string cNo, string BillCode, int ActivityPoint, int ActivityMoney, int IsResting,
            DateTime[] startTime, DateTime[] endTime, string passDateChange,
            Guid? MemberLevelId,
            Guid[] ids, double[] ZheList, double[] PointList,
            int[] counts, double Cash, double PayUnion, int[] GoodsType, double ZheMoney, double SumPoint, double SumMoney)
        {
            // Records a goods order. IsResting 0 stores a held order and any other value settles
            // it. ids, ZheList, PointList, counts, GoodsType, startTime and endTime are parallel
            // arrays. Held and settled orders both insert the header and details and take type 1
            // goods out of stock. Only settlement changes the card, redeems the coupon, moves
            // count rows, computes profit, rewards the referrer and sends member SMS.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();


            // Operator from the "u" cookie, parsed with Guid.Parse as in Save.
            Master master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            //提示信息
            string result = "";
            //删除挂单之前的商品订单
            OrderLog odLog = _olService.GetByCardIdCode(memCard.CardId); ;
            // An earlier order found for this card is replaced: its detail quantities go back into
            // stock, then DeleteByCardId removes it. Resubmitting a held order therefore does not
            // deduct stock twice. An earlier order with no detail rows is left in place.
            if (odLog != null)
            {
                var detailGo = _odService.GetByBillCode(odLog.BillCode, 0, 100);
                if (detailGo.Count() > 0)
                {
                    for (int j = 0; j < detailGo.Count(); j++)
                    {
                        //商品加回去
                        var goodMo = _gsService.GetById(detailGo[j].GoodsId);
                        if (goodMo != null)
                        {
                            // The detail Number is converted to int before being added back to the
                            // stock Count.
                            goodMo.Count += Convert.ToInt32(detailGo[j].Number);
                            _gsService.UpdateGoodsInfo(goodMo);
                        }
                    }
                    _olService.DeleteByCardId(memCard.CardId);
                }
            }
            //统计数量
            int totalNum = 0;
            // TotalNum is the sum of all counts, while GoodsNum below is the number of lines.
            // Counts of [2, 3] give TotalNum 5 and GoodsNum 2.
            for (int g = 0; g < counts.Length; g++)
            {
                totalNum = totalNum + counts[g];
            }
            //选择会员优惠预算
            var member = _msService.GetById(memCard.Id);
            //选择会员等级
            MemLevel ml = _llService.GetById(member.Level);
            // Held orders and card 0000 leave the card's level, balance, points and TotalBuy
            // untouched.
            if (IsResting != 0 && member.CardId != "0000")
            {
                if (MemberLevelId != null)

                {
                    member.Level = (Guid)MemberLevelId;
                    //消费等级变化发送短信
                    if (sysArguments.IsSmsMemRelegation == 1 && sysArguments.IsSystemSms == 1)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        var ml1 = _llService.GetById(member.Level);
                        dic.Add(member.Mobile, member.CardName + "等级变动，您的新等级为" + ml1.LevelName + "。");
                        SmsUtil.SendSms(out result, SmsType.Event, dic);
                    }
                }

                // Only a positive shortfall, ZheMoney - Cash - PayUnion, comes off the balance.
                // For example, ZheMoney 120, Cash 50 and PayUnion 40 deduct 30. PayMoney below
                // follows the same rule.
                if (ZheMoney <= Cash + PayUnion)
                {
                    //money不变
                    member.Money = member.Money;
                }
                else
                {
                    //优惠后金额
                    member.Money -= (decimal)(ZheMoney - Cash - PayUnion);
                }

                if (member.CardId != "0000")//如果卡号是0000则不增加
                {
                    // PointBd type 3 logs from the card's current points before SumPoint is added.
                    // TotalBuy grows by the pre-discount SumMoney.
                    if (SumPoint != 0)
                    {
                        PointBd(3, member, (decimal)SumPoint, master);
                    }
                    member.Point += (decimal)SumPoint;
                    member.TotalBuy += (decimal)SumMoney;
                }
                // The member card is saved before any detail or header row is written.
                _msService.UpdateCustomer(member);
            }
            //添加订单详细表和总消费表
            OrderLog ol = new OrderLog
            {
                BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                IsResting = byte.Parse(IsResting.ToString()),
                OrderType = 2,
                HandCode = "0",
                MemId = memCard.Id,
                CardId = memCard.CardId,
                CardName = memCard.CardName,

                GoodsNum = GoodsType.Length,
                TotalNum = totalNum,

                TotalMoney = (decimal)SumMoney,
                ActivityMoney = ActivityMoney,
                ActivityPoint = ActivityPoint,
                DiscountMoney = (decimal)ZheMoney,
                TotalPoint = (decimal)SumPoint,


                PayCash = (decimal)Cash,

                PayUnion = (decimal)PayUnion,

                PayPoint = 0,
                PayPointNum = 0,

                Remark = passDateChange,
                CreateTime = DateTime.Now,
                RevokeTime = DateTime.Now,
                ActivityId = Guid.Empty,


                CompId = Guid.NewGuid(),
                ShopId = Guid.NewGuid(),
                MasterName = master.MasterName,
                MasterId = master.Id

            };
            // The same shortfall rule as the balance deduction. It is stored for held orders too.
            if (ZheMoney <= Cash + PayUnion)
            {

                ol.PayMoney = 0;

            }
            else
            {

                ol.PayMoney = (decimal)(ZheMoney - Cash - PayUnion);

            }


            ///*******---优惠券已有方法----**********///

            if (IsResting != 0 && cNo != null && cNo != "")
            {

                //获取优惠券数据
                CouponsList listItem = _clService.GetBycNo(member.Mobile, cNo);
                // Redemption runs only for settled orders with a coupon number. It follows the
                // same steps as Save: both counters plus one, the issued coupon marked used with
                // an epoch-seconds stamp and bound to this BillCode.
                Coupons itemCou = listItem != null ? _csService.GetBycNo(listItem.cNo) : null;

                //修改优惠券状态
                if (listItem != null)
                {
                    itemCou.cSingledayUseNum += 1;
                    itemCou.cUsedNum += 1;
                    listItem.cUseState = true;
                    var startTime1 = new DateTime(1970, 1, 1);
                    TimeSpan ts = DateTime.Now - startTime1;
                    listItem.cUseTime = (long)ts.TotalSeconds;
                    listItem.cOrderNo = ol.BillCode;
                    //修改优惠券状态
                    _clService.UpdateCouponsList(listItem);
                    _csService.UpdateCoupons(itemCou);
                }
            }
            // The two log messages differ only in their title. Both record the count, the original
            // and discounted amounts, the payments and the points.
            if (IsResting != 0)
            {
                _logger.InsertLog(MasterId, LogLevel.Information, "会员消费成功",
                    "本次消费了" + totalNum + "件商品，消费原价：" + SumMoney + ", 现金：" + Cash + ", 刷卡：" + PayUnion + ", 折后金额：" + ZheMoney + "，赠送积分：" + SumPoint);
            }
            else
            {
                _logger.InsertLog(MasterId, LogLevel.Information, "会员挂单成功",
                    "本次消费了" + totalNum + "件商品，消费原价：" + SumMoney + ", 现金：" + Cash + ",刷卡：" + PayUnion + ",  折后金额：" + ZheMoney + "，赠送积分：" + SumPoint);

            }

            //插入订单商品详情表
            for (int i = 0; i < ids.Length; i++)
            {
                //选择商品
                var goods = _gsService.GetById(ids[i]);
                // Each detail records the goods' XPrice as PurchasePrice and the line total from
                // ZheList. Number and RefundableQty both start at the bought count.
                OrderDetail od = new OrderDetail
                {
                    OrderCode = ol.BillCode,
                    GoodsId = goods.Id,
                    GoodsName = goods.GoodsName,
                    GoodsCode = goods.GoodsId,
                    PurchasePrice = goods.XPrice,
                    Number = counts[i],

                    RefundableQty = counts[i],
                    TotalMoney = (decimal)ZheList[i],

                    IsPoint = 1,
                    CompId = Guid.NewGuid(),
                    ShopId = Guid.NewGuid(),
                    MasterName = master.MasterName,
                    MasterId = master.Id
                };
                //是否折扣
                if (goods.IsDiscount == 1)
                {
                    // LevelJg is the level's DiscountPercent for goods with IsDiscount 1, and 1
                    // otherwise; a zero rate also becomes 1. decimal.Parse throws FormatException
                    // when the rate text is not numeric.
                    if (decimal.Parse(ml.DiscountPercent) != 0)
                    {
                        od.LevelJg = (decimal.Parse(ml.DiscountPercent));
                    }
                    else
                    {
                        od.LevelJg = 1;
                    }
                }
                else
                {
                    od.LevelJg = 1;
                }

                //是否积分
                if (goods.IsPoint == 1)
                {
                    // LevelJf follows the same rule, using the level's BuyPercent for goods with
                    // IsPoint 1.
                    if (decimal.Parse(ml.BuyPercent) != 0)
                    {
                        od.LevelJf = decimal.Parse(ml.BuyPercent);
                    }
                    else
                    {
                        od.LevelJf = 1;
                    }

                }
                else
                {
                    od.LevelJf = 1;
                }
                // Goods other than time goods spread the line's ZheList and PointList over the
                // count; ZheList 100 for 4 units gives a DiscountPrice of 25. A count of 0 makes
                // the double division infinite or NaN, and the decimal cast then throws
                // OverflowException.
                if (GoodsType[i] != 3)//非时长
                {
                    //分摊积分和优惠券
                    od.Point = (decimal)(PointList[i] / counts[i]);
                    od.DiscountPrice = (decimal)(ZheList[i] / counts[i]);
                }
                else
                {
                    // Time goods, type 3, keep the whole points figure and use the goods' list
                    // Price as the unit price.
                    od.Point = (decimal)PointList[i];
                    od.DiscountPrice = goods.Price;
                }
                //是否有积分
                if (PointList != null)
                {
                    // PointPercent stores the raw PointList value for the line, converted through
                    // its string form.
                    od.PointPercent = decimal.Parse(PointList[i].ToString());
                }

                // Time goods take startTime[i] and endTime[i], so both arrays need an entry at
                // every index that holds a type 3 line.
                if (GoodsType[i] == 3)//商品是时长
                {
                    od.GoodsType = 3;
                    od.StartTime = startTime[i];
                    od.EndTime = endTime[i];
                    od.PriceUnit = goods.PriceUnit;
                    od.PriceNum = goods.PriceNum;
                }
                // Stock drops for type 1 goods whether the order is held or settled. This is why a
                // replaced held order's stock is restored first.
                if (GoodsType[i] == 1)//商品
                {
                    od.GoodsType = 1;
                    //减去商品数量

                    goods.Count -= counts[i];
                    _gsService.UpdateGoodsInfo(goods);
                }
                //计算利润
                if (IsResting != 0)
                {
                    // Profit = (DiscountPrice × LevelJg − PurchasePrice) × Number. With 25 × 0.9 =
                    // 22.5, a cost of 15 and 4 units, the profit is 90 − 60 = 30. It is added to
                    // the header and stored on the line. Held orders skip this step.
                    ol.Profit += (od.DiscountPrice * od.LevelJg) * od.Number - od.PurchasePrice * od.Number;
                    od.Profit = (od.DiscountPrice * od.LevelJg) * od.Number - od.PurchasePrice * od.Number; ;
                }
                // Type 2 buys counts. On settlement the member's row for this goods item gets
                // counts[i] added to both PayCount and SurplusCount, either on a new row tagged
                // with this BillCode or on the existing row.
                if (GoodsType[i] == 2)//商品屏蔽次数
                {
                    od.GoodsType = 2;
                    //会员消费保存次数表
                    if (IsResting != 0)
                    {
                        PayCountList payC = _ptService.GetByGoodsAndMember(ids[i], memCard.Id);
                        if (payC == null)
                        {
                            PayCountList pay = new PayCountList();
                            pay.MemId = memCard.Id;
                            pay.CardId = memCard.CardId;
                            pay.CardName = memCard.CardName;
                            pay.BillCode = ol.BillCode;
                            pay.GoodsId = goods.Id;
                            pay.GoodsCode = goods.GoodsId;
                            pay.GoodsName = goods.GoodsName;
                            pay.PayCount += counts[i];
                            pay.Price = goods.Price;
                            pay.CompId = 0;
                            pay.SurplusCount += counts[i];

                            pay.Id = Guid.NewGuid();
                            _ptService.InsertPayCountList(pay);
                        }
                        else
                        {
                            payC.PayCount += counts[i];
                            payC.SurplusCount += counts[i];
                            _ptService.UpdatePayCountList(payC);
                        }


                        //会员续费短信接口
                        if (sysArguments.IsSmsMemRenewalTimes == 1 && sysArguments.IsSystemSms == 1)
                        {
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            // The top-up SMS uses the posted card's mobile and name, and one SMS
                            // is sent per type 2 line.
                            dic.Add(memCard.Mobile, memCard.CardName + "充次成功！，商品" + goods.GoodsName + "加" + counts[i] + "次");
                            SmsUtil.SendSms(out result, SmsType.Event, dic);
                        }
                    }
                }
                // Type 4 uses up counts. On settlement, SurplusCount on the member's existing row
                // for this goods item falls by counts[i].
                if (GoodsType[i] == 4)
                {
                    od.GoodsType = 4;
                    if (IsResting != 0)
                    {
                        PayCountList payC = _ptService.GetByGoodsAndMember(ids[i], memCard.Id);
                        payC.SurplusCount -= counts[i];
                        if (IsResting != 0)
                        {
                            _ptService.UpdatePayCountList(payC);
                        }
                    }
                }
                // Each detail is inserted inside the loop, before the header, and every detail
                // carries ol.BillCode.
                od.Id = Guid.NewGuid();
                _odService.InsertOrderDetail(od);

            }

            // Declared outside the settlement block so that held orders and members without a
            // referrer store zeros on the header.
            decimal recommendMoney = 0;
            decimal recommendPoint = 0;
            if (IsResting != 0)
            {
                //是否存在推荐人
                if (member.ExtTree != null)
                {


                    //推荐人
                    MemCard extTree = _msService.GetById(Guid.Parse(member.ExtTree));
                    if (sysArguments.RecommendBuy == 1)//推荐消费
                    {
                        // Same award rules as in Save, but measured against SumMoney, the total
                        // before discount, rather than ZheMoney.
                        switch (sysArguments.RecommendConditions)//消费条件
                        {
                            case 0://按固定金额
                                if (sysArguments.RecommendFixed <= (decimal)SumMoney)
                                {
                                    switch (sysArguments.RecommendType)//类型
                                    {
                                        //送积分
                                        case 0:
                                            recommendPoint += sysArguments.Istuijiansongjifen;
                                            break;
                                        case 1://送金额
                                            recommendMoney += sysArguments.Istuijiansongjifen;
                                            break;
                                    }
                                }
                                break;
                            case 1://按比例
                                switch (sysArguments.RecommendType)
                                {
                                    //送积分
                                    case 0:
                                        recommendPoint += (decimal)SumMoney * sysArguments.Istuijiansongjifen;
                                        break;
                                    case 1://送金额
                                        recommendMoney += (decimal)SumMoney * sysArguments.Istuijiansongjifen;
                                        break;
                                }
                                break;
                        }
                    }



                    //会员消费后会员推荐人收到的通知消息送金额或送积分
                    if (sysArguments.IsSmsMemConsumeRef == 1 && sysArguments.IsSystemSms == 1)
                    {
                        // At most one award is non-zero, so the referrer's mobile is added to the
                        // dictionary at most once.
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        if (recommendMoney != 0)
                        {
                            dic.Add(extTree.Mobile, "会员推荐赠送金额推荐人" + member.CardName + "本次消费了" + SumMoney + "元，您获赠金额：" + recommendMoney);
                        }
                        if (recommendPoint != 0)
                        {
                            dic.Add(extTree.Mobile, "会员推荐赠送积分推荐人" + member.CardName + "本次消费了" + SumMoney + "元，您获赠积分：" + recommendPoint);
                        }
                        SmsUtil.SendSms(out result, SmsType.Event, dic);
                    }


                    // The referrer's balance rises at once. PointBd logs type 9 before Point is
                    // raised.
                    extTree.Money += recommendMoney;
                    if (recommendPoint != 0)
                    {
                        PointBd(9, extTree, recommendPoint, master);
                    }
                    extTree.Point += recommendPoint;
                    ol.RecommendPoint = recommendPoint;
                    ol.RecommendMoeny = recommendMoney;
                    ol.RecommendId = Guid.Parse(member.ExtTree);
                    if (recommendMoney != 0)
                    {
                        _logger.InsertLog(MasterId, LogLevel.Information, "会员推荐赠送金额",
                            "推荐人" + member.CardName + "本次消费了" + SumMoney + "元，您赠送金额：" + recommendMoney);
                    }
                    if (recommendPoint != 0)
                    {
                        _logger.InsertLog(MasterId, LogLevel.Information, "会员推荐赠送积分",
                            "推荐人" + member.CardName + "本次消费了" + SumMoney + "元，您赠送积分：" + recommendPoint);
                    }
                    _msService.UpdateCustomer(extTree);
                }
            }
            //会员消费后的通知消息
            if (IsResting != 0 && sysArguments.IsSmsMemConsumerProducts == 1 && sysArguments.IsSystemSms == 1)
            {

                // The member's consumption SMS is sent only for settled orders and needs both SMS
                // flags set.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(member.Mobile, member.CardName + "消费成功！本次消费了" + SumMoney + "元。");
                SmsUtil.SendSms(out result, SmsType.Event, dic);
            }
            // The referral amounts are assigned again and the header is inserted last, after the
            // details, stock, count rows and card updates are written.
            ol.RecommendMoeny = recommendMoney;
            ol.RecommendPoint = recommendPoint;
            ol.Id = Guid.NewGuid();
            _olService.InsertOrderLog(ol);

            // Returns the member as loaded and updated in this call, the last SMS result and the
            // new BillCode.
            return Json(new { memberCard = member, result = result, BillCode = ol.BillCode }, JsonRequestBehavior.DenyGet);
        }


        /// <summary>
        /// 删除订单缓存及详细表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult DelOrderLog(string id)
        {
            // Deletes the header and then the details for the bill code, answering 1, or 0 if
            // either call throws. Stock, balance and points are not restored here.
            int result;
            try
            {
                _olService.DeleteByBillCode(id);
                _odService.DeleteByBillCode(id);
                result = 1;
            }
            catch
            {
                result = 0;
            }
            return Json(result, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 会员积分兑换余额
        /// </summary>
        /// <param name="MemberLevelId"></param>
        /// <param name="mpl"></param>
        /// <returns></returns>
        public JsonResult SaveMoneyPoint(Guid? MemberLevelId, MoneyPointLog mpl)
        {
            // Exchanges points for balance using the posted MoneyPointLog: ChangePoint is removed
            // and ChangeMoney added. A type 10 PointLog and a type 5 MoneyLog share one BillCode,
            // and both read the card before it changes. For example, Point 1000, Money 50,
            // ChangePoint 200 and ChangeMoney 20 are logged as 1000→800 and 50→70.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();
            Master master = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            //选择会员优惠预算
            var member = _msService.GetById(mpl.MemId);
            string result = "";
            // Optional level change with its SMS, the same as in Save. Card 0000 keeps its level.
            if (MemberLevelId != null && member.CardId != "0000")//如果卡号是0000,则不允许改
            {
                member.Level = (Guid)MemberLevelId;
                //消费等级变化发送短信
                if (sysArguments.IsSmsMemRelegation == 1 && sysArguments.IsSystemSms == 1)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    var ml1 = _llService.GetById(member.Level);
                    dic.Add(member.Mobile, member.CardName + "等级变动，您的新等级为" + ml1.LevelName + "。");
                    SmsUtil.SendSms(out result, SmsType.Event, dic);
                }
            }

            //插入兑换表
            mpl.Id = Guid.NewGuid();

            //兑换保存会员积分明细
            PointLog pl = new PointLog();
            // Identity fields on the ledger rows come from the posted record, while the start
            // values come from the stored card.
            pl.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            pl.MemId = mpl.MemId;
            pl.CardId = mpl.CardId;
            pl.CardName = mpl.CardName;
            pl.StartPoint = member.Point;
            pl.ChangePoint = mpl.ChangePoint;
            pl.EndPoint = member.Point - mpl.ChangePoint;
            pl.PointType = 10;
            pl.ChangeInfo = mpl.ChangeInfo;
            pl.CompId = Guid.NewGuid();
            pl.ShopId = master.ShopId;//操作员所在店铺
            pl.CreateTime = DateTime.Now;
            pl.MasterName = master.MasterName;
            pl.MasterId = master.Id;
            pl.Id = Guid.NewGuid();
            _miService.InsertPointLog(pl);



            //保存钱数到综合账目表
            MoneyLog moneyLog = new MoneyLog();
            moneyLog.BillCode = pl.BillCode;
            moneyLog.MemId = mpl.MemId;
            moneyLog.CardId = mpl.CardId;
            moneyLog.CardName = mpl.CardName;
            // The money ledger takes the balance before the exchange is applied, so both rows have
            // to be built before the card is mutated.
            moneyLog.StartMoney = member.Money;
            moneyLog.ChangeMoney = mpl.ChangeMoney;
            moneyLog.EndMoney = member.Money + mpl.ChangeMoney;
            moneyLog.PointType = 5;
            moneyLog.ChangeInfo = mpl.ChangeInfo;
            moneyLog.CreateTime = System.DateTime.Now;
            moneyLog.CompId = Guid.NewGuid();
            moneyLog.ShopId = Guid.NewGuid();
            moneyLog.MasterName = master.MasterName;
            moneyLog.MasterId = master.Id;
            moneyLog.Id = Guid.NewGuid();
            _myService.InsertMoneyLog(moneyLog);



            // The card changes only after both ledger rows have been inserted.
            member.Money += mpl.ChangeMoney;
            member.Point -= mpl.ChangePoint;

            _msService.UpdateMemCard(member);

            // The operator is stamped on the exchange record before it is saved.
            mpl.MasterName = master.MasterName;
            mpl.MasterId = master.Id;
            //保存兑换日志表
            _mlService.InsertMoneyPointLog(mpl);
            //插入日志
            _logger.InsertLog(MasterId, LogLevel.Information, "会员积分兑换余额成功", "本次兑换了" + mpl.ChangeMoney + "金额，扣除积分：" + mpl.ChangePoint);

            return Json(new { memberCard = member, result = result, BillCode = pl.BillCode }, JsonRequestBehavior.DenyGet);

        }


        /// <summary>
        /// 综合统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public JsonResult ComprehensiveLog(DateTime? start, DateTime? end)
        {
            // Collects orders, pay logs, point logs and member cards for the optional date range,
            // plus member counts by group.
            List<OrderLog> _ol = _olService.ComprehensiveLog(start, end);
            List<PayLog> _ps = _psService.ComprehensiveLog(start, end);
            List<PointLog> _mi = _miService.ComprehensiveLog(start, end);
            List<MemCard> _ms = _msService.ComprehensiveLog(start, end);
            List<string[]> _memgroups = _msService.GetCountByGroup(start, end);

            // The per-group detail sums are computed from the order list just loaded, so they
            // cover exactly the same orders.
            List<string[]> _olgroups = _odService.GetSumByGroup(_ol);
            return Json(new { _olgroups, _memgroups, _ol, _ps, _mi, _ms }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 购物记录
        /// </summary>
        /// <returns></returns>
        public JsonResult GetByOrderType(int sk, int ps, int OrderType)
        {
            // Returns one page of orders of the given OrderType with its TotalCount.
            var datas = _olService.GetByOrderType(sk, ps, OrderType);
            return Json(new { totalCount = datas.TotalCount, datas }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 查询积分历史记录
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult GetAllPointLogss(string cardId, string BillCode, bool orderdesc, string orderName, int ps, int sk, DateTime? start, DateTime? end, string TotalMoney, int? OrderType, int? sel)
        {

            // Queries order logs through GetAllOrderLogss, filtered by card, bill code, amount
            // text, type and sel, with the page's TotalCount.
            var points = _olService.GetAllOrderLogss(sk, ps, orderdesc, orderName, cardId, start, end, TotalMoney, OrderType, sel, BillCode);
            return Json(new { totalCount = points.TotalCount, points }, JsonRequestBehavior.DenyGet);

        }

        /// <summary>
        /// 会员积分兑换余额
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult GetMoneyPoint(int sk, int ps, bool orderdesc, string orderName, DateTime? CreateTime, DateTime? RevokeTime, string CardId, int? moneySelected, int? selectedr, decimal? TotalMoney)
        {

            // Forwards all filters to the exchange-record query. The nullable ones are passed
            // through as they are.
            var moneyPoint1 = _mlService.GetMoneyPoint(sk, ps, orderdesc, orderName, CreateTime, RevokeTime, CardId, moneySelected, selectedr, TotalMoney);
            return Json(new { totalCount = moneyPoint1.TotalCount, moneyPoint1 }, JsonRequestBehavior.DenyGet);

        }


        /// <summary>
        /// 退货查询
        /// </summary>
        /// <returns></returns>
        public JsonResult GetByOrderTypes(int sk, int ps, bool orderdesc, string orderName, decimal? PurTotalMoney, DateTime? start, DateTime? end, string BatchCode, int? sel)
        {
            // Queries GoodsReturn records with amount, date, batch code and sel filters.
            var purchases = _grService.GetAllGoodsReturns(sk, ps, orderdesc, orderName, PurTotalMoney, start, end, BatchCode, sel);
            return Json(new { totalCount = purchases.TotalCount, purchases }, JsonRequestBehavior.DenyGet);
        }


        /// <summary>
        /// 退货查询
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult GetGoodsReturn(int sk, int ps, DateTime? start, DateTime? end, string CardId, string BillCode, int? Monry)
        {
            // Queries return data through the order service, filtered by card, bill code, date
            // range and Monry.
            var registry = _olService.GetGoodsReturn(sk, ps, start, end, CardId, BillCode, Monry);
            return Json(new { totalCount = registry.TotalCount, registry }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 获取订单详细表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public JsonResult GetByBillCode(string name)
        {
            // Returns the detail rows of one bill, using 0 and 100 as paging arguments.
            var all = _odService.GetByBillCode(name, 0, 100);
            return Json(new { totalCount = all.TotalCount, all }, JsonRequestBehavior.DenyGet);
        }
        /// <summary>
        /// 根据订单号获取订单详细表通过总表的退货状态(导出)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public JsonResult GetByBillReturnCode(string name)
        {
            // Returns the bill's header, which carries the return state, alongside its detail rows
            // for export.
            var rtName = _olService.GetByBillCode(name);
            var all = _odService.GetByBillReturnCode(name, 0, 100);
            return Json(new { totalCount = all.TotalCount, all, rtName }, JsonRequestBehavior.DenyGet);
        }


        /// <summary>
        /// 购买统计取值
        /// </summary>
        /// <returns></returns>
        public JsonResult GetAllDatas(int ps, int sk, bool orderdesc, string orderName, string[] ids, int GoodsType)
        {
            // Returns detail rows for several bill codes, filtered by GoodsType, sorted and paged
            // by the service.
            var all = _odService.GetByAllBillCode(ids, orderdesc, orderName, sk, ps, GoodsType);
            return Json(new { totalCount = all.TotalCount, all }, JsonRequestBehavior.DenyGet);
        }

        private string SaveFiles(string dir, List<MoneyPointLog> list, string[] columns = null)
        {

            // Nine columns per exchange record. Numbers and dates are written as text through
            // ToString.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {
                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].MemId.ToString());
                    row.CreateCell(1).SetCellValue(list[i].CardId);
                    row.CreateCell(2).SetCellValue(list[i].CardName);
                    row.CreateCell(3).SetCellValue(list[i].ChangePoint.ToString());
                    row.CreateCell(4).SetCellValue(list[i].ChangeMoney.ToString());
                    row.CreateCell(5).SetCellValue(list[i].Proportion.ToString());
                    row.CreateCell(6).SetCellValue(list[i].ChangeInfo);
                    row.CreateCell(7).SetCellValue(list[i].CreateTime.ToString());
                    row.CreateCell(8).SetCellValue(list[i].MasterName);
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // With titles present, item m goes to row m + 1, and a null list yields only the
                // header.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].MemId.ToString());
                        row.CreateCell(1).SetCellValue(list[m].CardId);
                        row.CreateCell(2).SetCellValue(list[m].CardName);
                        row.CreateCell(3).SetCellValue(list[m].ChangePoint.ToString());
                        row.CreateCell(4).SetCellValue(list[m].ChangeMoney.ToString());
                        row.CreateCell(5).SetCellValue(list[m].Proportion.ToString());
                        row.CreateCell(6).SetCellValue(list[m].ChangeInfo);
                        row.CreateCell(7).SetCellValue(list[m].CreateTime.ToString());
                        row.CreateCell(8).SetCellValue(list[m].MasterName);

                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";
        }

        public string MoneyPointOutput(List<MoneyPointLog> moneyPoint)
        {
            // Resolves the uploads folder and exports exchange records under nine titles.
            string dir = Server.MapPath("~/uploads");

            return SaveFiles(dir, moneyPoint, new string[] { "会员Id", "会员卡号", "会员名称", "兑换积分", "兑换金额", "兑换比例", "备注", "兑换日期", "操作员名称" });
        }


        public string Output(List<OrderLog> point)
        {
            // Because the list type is OrderLog, the call binds to the OrderLog overload of
            // SaveFiles.
            string dir = Server.MapPath("~/uploads");

            return SaveFiles(dir, point, new string[] { "订单号", "会员卡号", "会员名称", "消费金额", "折扣后金额", "赠送积分", "现金支付", "备注", "操作时间", "操作员" });
        }
        private string SaveFiles(string dir, List<OrderLog> list, string[] columns = null)
        {

            // Ten columns per order. Amounts, points and time are written as text through
            // ToString.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {
                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].BillCode);
                    row.CreateCell(1).SetCellValue(list[i].CardId);
                    row.CreateCell(2).SetCellValue(list[i].CardName);
                    row.CreateCell(3).SetCellValue(list[i].TotalMoney.ToString());
                    row.CreateCell(4).SetCellValue(list[i].DiscountMoney.ToString());
                    row.CreateCell(5).SetCellValue(list[i].TotalPoint.ToString());
                    row.CreateCell(6).SetCellValue(list[i].PayCash.ToString());
                    row.CreateCell(7).SetCellValue(list[i].Remark);
                    row.CreateCell(8).SetCellValue(list[i].CreateTime.ToString());
                    row.CreateCell(9).SetCellValue(list[i].MasterName);
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds order m, starting below the title row.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].BillCode);
                        row.CreateCell(1).SetCellValue(list[m].CardId);
                        row.CreateCell(2).SetCellValue(list[m].CardName);
                        row.CreateCell(3).SetCellValue(list[m].TotalMoney.ToString());
                        row.CreateCell(4).SetCellValue(list[m].DiscountMoney.ToString());
                        row.CreateCell(5).SetCellValue(list[m].TotalPoint.ToString());
                        row.CreateCell(6).SetCellValue(list[m].PayCash.ToString());
                        row.CreateCell(7).SetCellValue(list[m].Remark);
                        row.CreateCell(8).SetCellValue(list[m].CreateTime.ToString());
                        row.CreateCell(9).SetCellValue(list[m].MasterName);

                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }


        /// <summary>
        /// 导出套餐统计列表
        /// </summary>
        /// <returns></returns>
        private string SaveFile(string dir, List<ZuHe> list, string[] columns = null)
        {

            // Ten columns per package row: card, name, count, goods, amounts, cash, time, remark
            // and operator.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {

                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].CardId);
                    row.CreateCell(1).SetCellValue(list[i].CardName);
                    row.CreateCell(2).SetCellValue(list[i].Number);
                    row.CreateCell(3).SetCellValue(list[i].GoodsName);
                    row.CreateCell(4).SetCellValue(list[i].TotalMoney.ToString());
                    row.CreateCell(5).SetCellValue(list[i].DiscountPrice.ToString());
                    row.CreateCell(6).SetCellValue(list[i].PayCash.ToString());
                    row.CreateCell(7).SetCellValue(list[i].CreateTime.ToString());
                    row.CreateCell(8).SetCellValue(list[i].Remark);
                    row.CreateCell(9).SetCellValue(list[i].MasterName);
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds item m, and a null list leaves only the titles.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].CardId);
                        row.CreateCell(1).SetCellValue(list[m].CardName);
                        row.CreateCell(2).SetCellValue(list[m].Number);
                        row.CreateCell(3).SetCellValue(list[m].GoodsName);
                        row.CreateCell(4).SetCellValue(list[m].TotalMoney.ToString());
                        row.CreateCell(5).SetCellValue(list[m].DiscountPrice.ToString());
                        row.CreateCell(6).SetCellValue(list[m].PayCash.ToString());
                        row.CreateCell(7).SetCellValue(list[m].CreateTime.ToString());
                        row.CreateCell(8).SetCellValue(list[m].Remark);
                        row.CreateCell(9).SetCellValue(list[m].MasterName);

                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }


        /// <summary>
        /// 导出套餐统计
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public string OutputPayCount()
        {
            // Reads the first value of the first form field whatever its name. That value is a
            // JSON object whose jsdt member is itself a JSON string of rows, so it is deserialized
            // twice.
            string stingBody = Request.Form.GetValues(0)[0];
            JsonObj oJsons = new JavaScriptSerializer().Deserialize<JsonObj>(stingBody);
            List<ZuHe> list = new JavaScriptSerializer().Deserialize<List<ZuHe>>(oJsons.jsdt);

            string dir = Server.MapPath("~/uploads");

            // Writes the package rows under ten titles and returns the file name.
            return SaveFile(dir, list, new string[] { "会员卡号", "会员名称", "购买数量", "产品名称", "消费金额", "折扣后金额", "现金支付", "消费时间", "备注", "操作员" });
        }
        /// <summary>
        /// 消费统计
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SelectAllquery(int ps, int sk, bool orderdesc, string orderName, decimal? DiscountPrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {

            // Forwards the filters to the consumption statistics query and returns the page with
            // its TotalCount.
            var zuhe = _olService.SelectAllquery(sk, ps, orderdesc, orderName, DiscountPrice, start, end, GoodsCode, sel);
            return Json(new { totalCount = zuhe.TotalCount, zuhe }, JsonRequestBehavior.DenyGet);
        }


        /// <summary>
        /// 次数统计
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SelectAllqueryJiCi(int ps, int sk, bool orderdesc, string orderName, decimal? PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {

            // Forwards the filters to the count statistics query and returns the page with its
            // TotalCount.
            var zuhe = _olService.SelectAllqueryJiCi(sk, ps, orderdesc, orderName, PurchasePrice, start, end, GoodsCode, sel);
            return Json(new { totalCount = zuhe.TotalCount, zuhe }, JsonRequestBehavior.DenyGet);
        }


        /// <summary>
        /// 套餐统计
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SelectAllqueryPack(int ps, int sk, bool orderdesc, string orderName, decimal? PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {

            // This query goes through the package log service rather than the order service.
            var zuhe = _plService.SelectAllqueryPack(sk, ps, orderdesc, orderName, PurchasePrice, start, end, GoodsCode, sel);
            return Json(new { totalCount = zuhe.TotalCount, zuhe }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 统计挂单
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SelectAllqueryGuadan(int ps, int sk, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {

            // Forwards the filters to the held-order statistics query; PurchasePrice arrives as
            // text here.
            var zuhe = _olService.SelectAllqueryGuadan(sk, ps, PurchasePrice, start, end, GoodsCode, sel);
            return Json(new { totalCount = zuhe.TotalCount, zuhe }, JsonRequestBehavior.DenyGet);
        }

        /// <summary>
        /// 统计挂单即时
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SelectAllqueryGuadanJishi(int ps, int sk, string PurchasePrice, DateTime? start, DateTime? end, string GoodsCode, int? sel)
        {

            // Forwards the filters to the time-based held-order statistics query and returns the
            // page with its TotalCount.
            var zuhe = _olService.SelectAllqueryGuadanJishi(sk, ps, PurchasePrice, start, end, GoodsCode, sel);
            return Json(new { totalCount = zuhe.TotalCount, zuhe }, JsonRequestBehavior.DenyGet);
        }
        /// <summary>
        /// 导出充次统计
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public string OutputChongCi()
        {
            // Same double decoding as OutputPayCount, with the rows read as chongci entries.
            string stingBody = Request.Form.GetValues(0)[0];
            JsonObjChongCi oJsons = new JavaScriptSerializer().Deserialize<JsonObjChongCi>(stingBody);
            List<chongci> list = new JavaScriptSerializer().Deserialize<List<chongci>>(oJsons.jsdt);

            string dir = Server.MapPath("~/uploads");

            // Writes ten columns per row, including the time range fields, and returns the file
            // name.
            return SaveFileChongci(dir, list, new string[] { "商品编号", "会员名称", "商品名称", "进货价", "折扣后单价", "计算单位", "计算密度", "消费时间", "开始时间", "结束时间" });
        }


        /// <summary>
        /// 导出统计次数列表
        /// </summary>
        /// <returns></returns>
        private string SaveFileChongci(string dir, List<chongci> list, string[] columns = null)
        {

            // Unit name and density are written directly, while price and time fields go through
            // ToString.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {

                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].GoodsCode);
                    row.CreateCell(1).SetCellValue(list[i].CardName);
                    row.CreateCell(2).SetCellValue(list[i].GoodsName);
                    row.CreateCell(3).SetCellValue(list[i].PurchasePrice.ToString());
                    row.CreateCell(4).SetCellValue(list[i].DiscountPrice.ToString());
                    row.CreateCell(5).SetCellValue(list[i].PriceUnit);
                    row.CreateCell(6).SetCellValue(list[i].PriceNum);
                    row.CreateCell(7).SetCellValue(list[i].CreateTime.ToString());
                    row.CreateCell(8).SetCellValue(list[i].StartTime.ToString());
                    row.CreateCell(9).SetCellValue(list[i].EndTime.ToString());
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds item m below the title row.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].GoodsCode);
                        row.CreateCell(1).SetCellValue(list[m].CardName);
                        row.CreateCell(2).SetCellValue(list[m].GoodsName);
                        row.CreateCell(3).SetCellValue(list[m].PurchasePrice.ToString());
                        row.CreateCell(4).SetCellValue(list[m].DiscountPrice.ToString());
                        row.CreateCell(5).SetCellValue(list[m].PriceUnit);
                        row.CreateCell(6).SetCellValue(list[m].PriceNum);
                        row.CreateCell(7).SetCellValue(list[m].CreateTime.ToString());
                        row.CreateCell(8).SetCellValue(list[m].StartTime.ToString());
                        row.CreateCell(9).SetCellValue(list[m].EndTime.ToString());
                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }

        /// <summary>
        /// 统计导出dialog
        /// </summary>
        /// <returns></returns>
        public string OutputPack()
        {
            // Same double decoding as OutputPayCount, with the rows read as Package entries.
            string stingBody = Request.Form.GetValues(0)[0];
            JsonObjJiCi oJsons = new JavaScriptSerializer().Deserialize<JsonObjJiCi>(stingBody);
            List<Package> list = new JavaScriptSerializer().Deserialize<List<Package>>(oJsons.jsdt);

            string dir = Server.MapPath("~/uploads");

            return SaveFilePack(dir, list, new string[] { "订单号", "套餐编号", "会员姓名", "套餐名称", "消费时间" });
        }
        /// <summary>
        /// 导出统计套餐列表
        /// </summary>
        /// <returns></returns>
        private string SaveFilePack(string dir, List<Package> list, string[] columns = null)
        {

            // Five columns per package row: bill, package code, member, package name and time.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {

                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].BillCode);
                    row.CreateCell(1).SetCellValue(list[i].PackageId);
                    row.CreateCell(2).SetCellValue(list[i].MemName);
                    row.CreateCell(3).SetCellValue(list[i].PackageName);
                    row.CreateCell(4).SetCellValue(list[i].CreateTime.ToString());
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds item m, and a null list leaves only the titles.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].BillCode);
                        row.CreateCell(1).SetCellValue(list[m].PackageId);
                        row.CreateCell(2).SetCellValue(list[m].MemName);
                        row.CreateCell(3).SetCellValue(list[m].PackageName);
                        row.CreateCell(4).SetCellValue(list[m].CreateTime.ToString());
                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }

        /// <summary>
        /// 统计导出dialog
        /// </summary>
        /// <returns></returns>
        public string OutputJiCi()
        {
            // Same double decoding, with the rows read as JiCi entries, exported under six titles.
            string stingBody = Request.Form.GetValues(0)[0];
            JsonObjJiCi oJsons = new JavaScriptSerializer().Deserialize<JsonObjJiCi>(stingBody);
            List<JiCi> list = new JavaScriptSerializer().Deserialize<List<JiCi>>(oJsons.jsdt);

            string dir = Server.MapPath("~/uploads");

            return SaveFileJiCi(dir, list, new string[] { "订单号", "商品编号", "会员姓名", "商品名称", "消费时间", "已用次数" });
        }
        /// <summary>
        /// 导出统计次数列表
        /// </summary>
        /// <returns></returns>
        private string SaveFileJiCi(string dir, List<JiCi> list, string[] columns = null)
        {

            // Six columns per row; the used count is written as text.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {

                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].BillCode);
                    row.CreateCell(1).SetCellValue(list[i].GoodsCode);
                    row.CreateCell(2).SetCellValue(list[i].CardName);
                    row.CreateCell(3).SetCellValue(list[i].GoodsName);
                    row.CreateCell(4).SetCellValue(list[i].CreateTime.ToString());
                    row.CreateCell(5).SetCellValue(list[i].Number.ToString());
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds item m below the titles.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].BillCode);
                        row.CreateCell(1).SetCellValue(list[m].GoodsCode);
                        row.CreateCell(2).SetCellValue(list[m].CardName);
                        row.CreateCell(3).SetCellValue(list[m].GoodsName);
                        row.CreateCell(4).SetCellValue(list[m].CreateTime.ToString());
                        row.CreateCell(5).SetCellValue(list[m].Number.ToString());
                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }

        /// <summary>
        /// 统计导出挂单
        /// </summary>
        /// <returns></returns>
        public string OutputGuadan()
        {
            // Decodes the wrapper once to read tp before choosing the row type for jsdt.
            string stingBody = Request.Form.GetValues(0)[0];
            JsonObGuadan oJsons = new JavaScriptSerializer().Deserialize<JsonObGuadan>(stingBody);

            // A tp of 1 exports ordinary held-order rows; any other value decodes the rows as
            // time-based entries with start and end columns.
            if (oJsons.tp == 1)//非时间导出
            {
                List<GuadanEntity> list = new JavaScriptSerializer().Deserialize<List<GuadanEntity>>(oJsons.jsdt);
                string dir = Server.MapPath("~/uploads");

                return SaveFileGuadans(dir, list, new string[] { "商品类型", "订单号", "商品编号", "会员姓名", "商品名称", "数量", "单价", "金额", "赠送积分", "消费时间" });
            }
            else
            {
                List<GuadanEntityJishi> listJishi = new JavaScriptSerializer().Deserialize<List<GuadanEntityJishi>>(oJsons.jsdt);
                string dir = Server.MapPath("~/uploads");

                return SaveFileGuadanJishi(dir, listJishi, new string[] { "订单号", "商品编号", "会员姓名", "商品名称", "开始时间", "结束时间", "单位", "单价", "合计金额" });
            }

        }
        /// <summary>
        /// 导出统计挂单列表
        /// </summary>
        /// <returns></returns>
        private string SaveFileGuadans(string dir, List<GuadanEntity> list, string[] columns = null)
        {

            // Ten columns per held-order row, starting with the goods type. Number, prices, points
            // and time are written as text.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {

                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].GoodsType);
                    row.CreateCell(1).SetCellValue(list[i].BillCode);
                    row.CreateCell(2).SetCellValue(list[i].GoodsCode);
                    row.CreateCell(3).SetCellValue(list[i].CardName);
                    row.CreateCell(4).SetCellValue(list[i].GoodsName);
                    row.CreateCell(5).SetCellValue(list[i].Number.ToString());
                    row.CreateCell(6).SetCellValue(list[i].DiscountPrice.ToString());
                    row.CreateCell(7).SetCellValue(list[i].TotalMoney.ToString());
                    row.CreateCell(8).SetCellValue(list[i].Point.ToString());
                    row.CreateCell(9).SetCellValue(list[i].CreateTime.ToString());
                    i++;

                }

            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds item m, and a null list leaves only the titles.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].GoodsType);
                        row.CreateCell(1).SetCellValue(list[m].BillCode);
                        row.CreateCell(2).SetCellValue(list[m].GoodsCode);
                        row.CreateCell(3).SetCellValue(list[m].CardName);
                        row.CreateCell(4).SetCellValue(list[m].GoodsName);
                        row.CreateCell(5).SetCellValue(list[m].Number.ToString());
                        row.CreateCell(6).SetCellValue(list[m].DiscountPrice.ToString());
                        row.CreateCell(7).SetCellValue(list[m].TotalMoney.ToString());
                        row.CreateCell(8).SetCellValue(list[m].Point.ToString());
                        row.CreateCell(9).SetCellValue(list[m].CreateTime.ToString());
                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }

        /// <summary>
        /// 导出统计挂单列表
        /// </summary>
        /// <returns></returns>
        private string SaveFileGuadanJishi(string dir, List<GuadanEntityJishi> list, string[] columns = null)
        {

            // Nine columns per time-based row: bill, goods, member, time range, unit, unit price
            // and total.
            string datetimeStr = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            var workbook = new HSSFWorkbook();


            var sheet = workbook.CreateSheet(datetimeStr);
            var headRow = sheet.CreateRow(0);
            if (columns == null)
            {



                for (int i = 0; i < list.Count; i++)
                {

                    var row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].BillCode);
                    row.CreateCell(1).SetCellValue(list[i].GoodsCode);
                    row.CreateCell(2).SetCellValue(list[i].CardName);
                    row.CreateCell(3).SetCellValue(list[i].GoodsName);
                    row.CreateCell(4).SetCellValue(list[i].StartTime.ToString());
                    row.CreateCell(5).SetCellValue(list[i].EndTime.ToString());
                    row.CreateCell(6).SetCellValue(list[i].PriceUnit.ToString());
                    row.CreateCell(7).SetCellValue(list[i].DiscountPrice.ToString());
                    row.CreateCell(8).SetCellValue(list[i].TotalMoney.ToString());
                    i++;
                }
            }
            else
            {

                for (int i = 0; i < columns.Length; i++)
                {
                    headRow.CreateCell(i).SetCellValue(columns[i]);
                }


                // Row m + 1 holds item m below the title row.
                if (list != null)
                {
                    int n = list.Count;
                    for (int i = 1; i < n + 1; i++)
                    {
                        int m = i - 1;
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[m].BillCode);
                        row.CreateCell(1).SetCellValue(list[m].GoodsCode);
                        row.CreateCell(2).SetCellValue(list[m].CardName);
                        row.CreateCell(3).SetCellValue(list[m].GoodsName);
                        row.CreateCell(4).SetCellValue(list[m].StartTime.ToString());
                        row.CreateCell(5).SetCellValue(list[m].EndTime.ToString());
                        row.CreateCell(6).SetCellValue(list[m].PriceUnit.ToString());
                        row.CreateCell(7).SetCellValue(list[m].DiscountPrice.ToString());
                        row.CreateCell(8).SetCellValue(list[m].TotalMoney.ToString());
                    }
                }
            }
            // Replaces a same-named file and returns only the name.
            var file = new FileStream(Path.Combine(dir, datetimeStr + ".xls"), FileMode.Create);///用xls格式
            workbook.Write(file);
            file.Close();
            return datetimeStr + ".xls";

        }




    }
}
