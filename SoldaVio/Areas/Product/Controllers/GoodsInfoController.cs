/*
 * Serves the back-office JSON endpoints for goods, goods classes, goods attributes, packages,
 * package purchases, point-based gift exchange, and an Excel export of gift-exchange rows. Most
 * read actions pass the client's ps/sk paging to a service and wrap the page as {Total, Datas}.
 * PackageBuy checks stock for the chosen packages before it writes stock, member balance and
 * package logs. SaveGift deducts points, writes point, gift and gift-line records, and may send
 * SMS messages. SavePackage and SaveGift identify the operator by reading a Guid from the "u"
 * cookie. OutputPayCount turns posted JSON into biao rows and writes them to an .xls file under
 * ~/uploads through SaveFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Gift;
using BrisaTec.Services.Goods;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Setup;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace SoldaVio.Areas.Product.Controllers
{   /// <summary>
    /// 商品信息显示控制器
    /// </summary>
    public class GoodsInfoController : BaseHqController
    {
        #region 构造函数
        private readonly IGoodsInfoService _mService;
        private readonly IPointLogService _plService;
        private readonly IMemCardService _msService;
        private readonly IGiftLogService _mgService;
        private readonly IPayCountListService _ptService;
        private readonly IGiftListService _mtService;
        private readonly IGoodsPackageService _gpService;
        private readonly IGoodsPackageListService _glService;
        private readonly IGoodsPackageLogService _ggService;
        private readonly IMemLevelService _llService;
        private readonly IMasterService _mrService;

        private readonly ILogger _logger;
        private readonly IGoodsClassService _gcService;
        private readonly IGoodsAttributeService _gcattService;
        private readonly ISysArgumentsService _sysService;
        /// <summary>
        /// Stores each injected service in a readonly field and does no checks, so a null
        /// dependency only fails when an action first uses it.
        /// </summary>
        public GoodsInfoController(IPointLogService plService, IMemLevelService llService, IMasterService mrService, IPayCountListService ptService, IGoodsPackageLogService ggService, IGoodsPackageService gpService, IGoodsPackageListService glService,
            IGoodsInfoService mService, ILogger logger, IGiftLogService mgService, IGiftListService mtService, IGoodsClassService gcService, IMemCardService msService,IGoodsAttributeService gcattService, ISysArgumentsService sysService)
        {
            this._sysService = sysService;
            this._mService = mService;
            this._plService = plService;
            this._ptService = ptService;
            this._mrService = mrService;
            this._ggService = ggService;
            this._llService = llService;
            this._gpService = gpService;
            this._glService = glService;
            this._logger = logger;
            _gcService = gcService;
            _msService = msService;
            _mgService = mgService;
            this._mtService = mtService;
            this._gcattService = gcattService;
        }
        #endregion

        /// <summary>
        /// 获得所有套餐列表
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <returns></returns>
        public JsonResult PackageIndex(int ps, int sk)
        {
            // The action takes (ps, sk), but the service is called with sk before ps. TotalCount
            // is returned next to the page so the client pager can work out how many pages there
            // are.
            var data = _gpService.GetAllGoodsPackages(Guid.Empty, sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有不带明细的套餐列表
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <returns></returns>
        public JsonResult PackageIsEnable(int ps, int sk)
        {
            // The literal 1 is passed as the service's first argument, and sk and ps follow in the
            // service's order.
            var data = _gpService.GoodsPackagesIsEnable(1, sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有商品信息
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <returns></returns>
        public JsonResult Index(int ps, int sk)
        {
            // The first service argument is null, and only the paging values come from the
            // request.
            var data = _mService.GetAllGoodsInfos(null, sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有商品属性
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <returns></returns>
        public JsonResult Indexatt(int ps, int sk,int id)
        {
            // The attribute id from the request is passed last, after sk and ps.
            var data = _gcattService.GetAllGoodsAttribute(sk, ps, id);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有商品属性
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <returns></returns>
        public JsonResult Addgoodsatt(int ps, int sk,int id)
        {
            // Makes the same service call as Indexatt with the same arguments, so both actions
            // return identical data.
            var data = _gcattService.GetAllGoodsAttribute(sk, ps, id);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 条件 获得所有商品信息
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <param name="GoodsType">商品属性</param>
        /// <returns></returns>
        public JsonResult Indexs(int ps, int sk, int GoodsType)
        {
            // GoodsType is passed straight through as the filter after the paging values.
            var data = _mService.GetAllGoodsInfosTX(null, sk, ps, GoodsType);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 批量保存商品
        /// </summary>
        [HttpPost]
        public void BatchInert()
        {
            // Reads the first posted form value whatever its key, and expects it to be a JSON
            // array of GoodsInfo. Malformed JSON throws inside DeserializeObject before anything
            // is inserted. The action returns void, so the client gets an empty response.
            var val = Request.Form[0];
            var good = JsonConvert.DeserializeObject<List<GoodsInfo>>(val);
            _mService.BatchInsert(good);
        }

        /// <summary>
        /// 获得商品所属分类
        /// </summary>
        /// <returns></returns>
        public JsonResult GoodClass()
        {
            // Requests only the first page of 100 classes (sk 0, ps 100), so the dictionary holds
            // at most 100 entries.
            var data = _gcService.GetAllGoodsClass(null, 0, 100);
            var gc = new Dictionary<string, string>();

            foreach (var item in data)
            {
                // Keys each class name by its Id string, and the result serialises as a JSON
                // object. Dictionary.Add throws if two items give the same key.
                gc.Add(item.Id.ToString(), item.ClassName);
            }
            return Json(new { Total = data.TotalCount, Datas = gc }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 购买套餐
        /// </summary>
        /// <param name="gpLog"></param>
        /// <param name="PackageId"></param>
        /// <returns></returns> 
        public JsonResult PackageBuy(GoodsPackageLog gpLog, int Cash, Guid[] PackageId)
        {
            // The member is loaded once. Its TotalBuy and Point grow in memory across every
            // package, and it is saved only at the final commit.
            var mM = _msService.GetById(gpLog.MemId); //会员扣除次数(现金)
            // Collects the names of goods that lack stock. An empty list at the end is the signal
            // that the purchase was saved.
            var list = new List<string>(); //用于返回库存不足商品信息
            var stocks = new List<GoodsInfo>(); //库存全部足够时才保存
            // One millisecond timestamp is shared as the bill code by every pay-count record and
            // package log in this purchase.
            var Bill = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            // The package log, the pay-count changes and the package count update are each written
            // only while the shortfall list is still empty. A shortfall found in a later package
            // therefore stops writes from that point on, but does not undo writes already made for
            // earlier packages.
            for (var m = 0; m < PackageId.Length; m++)
            {
                var gp = _gpService.GetById(PackageId[m]);
                // The package's available count drops by one in memory. It reaches storage through
                // UpdateGoodsPackage only when no shortfall has been found.
                gp.Count += -1;
                // Only the first 100 detail lines of the package are read.
                var gd = _glService.GetAllGoodsPackageLists(gp.Id, 0, 100);

                for (int j = 0; j < gd.Count; j++)
                {
                    var gs = _mService.GetById(gd[j].GoodsId);

                    // Lines with GoodsType 1 are stock items. For example, stock 5 with a line
                    // count of 3 leaves gs.Count at 2 and queues gs for saving, while stock 2
                    // against 3 adds the goods name to the shortfall list and deducts nothing.
                    if (gd[j].GoodsType == 1) //计算库存是否足够
                    {
                        if (gs.Count < gd[j].Count) //判断库存
                        {
                            list.Add(gs.GoodsName);
                        }
                        else
                        {
                            gs.Count = gs.Count - gd[j].Count;
                            stocks.Add(gs);
                        }
                    }
                }

                // A second pass over the same lines handles GoodsType 2 entries. It runs after the
                // stock pass, so this package's own shortfalls already guard the writes below.
                for (int i = 0; i < gd.Count; i++)
                {
                    var gds = _mService.GetById(gd[i].GoodsId);

                    if (gd[i].GoodsType == 2)
                    {
                        //增加计时次数
                        var mPC = _ptService.GetByGoodsAndMember(gd[i].GoodsId, gpLog.MemId);

                        if (mPC == null)
                        {
                            var Pc = new PayCountList();
                            Pc.MemId = mM.Id;
                            Pc.CardId = mM.CardId;
                            Pc.CardName = mM.CardName;
                            Pc.BillCode = Bill;
                            Pc.GoodsId = gds.Id;
                            Pc.GoodsCode = gds.GoodsId;
                            Pc.GoodsName = gds.GoodsName;
                            // On a new object both counters start from zero, so a line count of 10
                            // gives PayCount 10 and SurplusCount 10.
                            Pc.PayCount += gd[i].Count;
                            Pc.Price = gds.Price;
                            Pc.CompId = 0;
                            Pc.SurplusCount += gd[i].Count;

                            if (list.Count <= 0)
                            {
                                Pc.Id = Guid.NewGuid();
                                _ptService.InsertPayCountList(Pc);
                            }
                        }
                        else
                        {
                            // An existing record grows on both counters. For example, PayCount 5
                            // and SurplusCount 2 plus a line count of 10 become 15 and 12.
                            mPC.PayCount += gd[i].Count;
                            mPC.SurplusCount += gd[i].Count;

                            if (list.Count <= 0)
                            {
                                _ptService.UpdatePayCountList(mPC);
                            }
                        }
                    }
                }

                //消费记录（每个套餐一条新记录：已插入的对象不能换主键再插入）
                gpLog = new GoodsPackageLog { MemId = gpLog.MemId, MemName = gpLog.MemName };
                // Money and Point are copied from the package definition, not from the posted log,
                // so what is recorded is the package's own price and points.
                gpLog.BillCode = Bill;
                gpLog.CardId = mM.CardId;
                gpLog.PackageId = gp.Id;
                gpLog.PackageName = gp.PackageName;
                gpLog.Money = gp.Money;
                gpLog.Point = gp.Point;
                gpLog.CreateTime = DateTime.Now;
                //更新会员
                mM.TotalBuy = mM.TotalBuy + gp.Money;
                mM.Point = mM.Point + gp.Point;

                if (list.Count <= 0)
                {
                    // The new Guid is assigned just before the insert, so each package gets its
                    // own log row.
                    gpLog.Id = Guid.NewGuid();
                    _ggService.InsertGoodsPackageLog(gpLog);
                    _gpService.UpdateGoodsPackage(gp);
                }
            }
            if (list.Count <= 0)
            {
                // Queued stock decrements are written only here, after every package has been
                // checked.
                stocks.ForEach(_mService.UpdateGoodsInfo);
                // Cash is the amount posted by the client. For example, Money 500 and Cash 120
                // leave 380.
                mM.Money = mM.Money - Cash; //现金只扣一次
                _msService.UpdateCustomer(mM);
                // The log text uses the shared bill code and the member name from the last log
                // built in the loop.
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "套餐消费成功", "套餐Id" + Bill + "消费人" + gpLog.MemName);
            }
            // Returns the names of goods with too little stock. A name may appear more than once
            // if it falls short in several packages.
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 保存积分商品兑换
        /// </summary>
        /// <param name="memCard"></param>
        /// <param name="ids">礼品ids</param>
        /// <param name="PassDateChange">原密码</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SaveGift(MemCard memCard, string PassDateChange, Guid[] ids, Guid? MemberLevelId, int[] counts, int[] cpoint, string SumMoney)
        {
            // A missing settings row is replaced by a new SysArguments, so the SMS flag checks
            // below read a default object instead of throwing.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();
            // Request.Cookies returns null for a missing "u" cookie, which makes .Value throw. A
            // value that is not a Guid makes Guid.Parse throw. Both happen before anything is
            // written.
            var mUse = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            var mem = _msService.GetById(memCard.Id);
            // SumMoney is the total points spent, parsed as decimal. Zero skips the point log and
            // the deduction, and a non-numeric value throws here before any write.
            if (decimal.Parse(SumMoney) != 0)
            {
                //积分记录
                var mPointLog = new PointLog();

                mPointLog.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                mPointLog.MemId = mem.Id;
                mPointLog.CardId = mem.CardId;
                mPointLog.CardName = mem.CardName;
                mPointLog.StartPoint = mem.Point;

                // For example, member points 800 and SumMoney 300 give StartPoint 800, ChangePoint
                // 300 and EndPoint 500.
                mPointLog.ChangePoint = decimal.Parse(SumMoney);
                mPointLog.EndPoint = mem.Point - decimal.Parse(SumMoney);
                mPointLog.PointType = 7;

                mPointLog.ChangeInfo = "";

                mPointLog.CompId = Guid.NewGuid();
                mPointLog.ShopId = mUse.ShopId;//操作员所在店铺
                mPointLog.CreateTime = DateTime.Now;
                mPointLog.MasterName = mUse.MasterName;
                mPointLog.MasterId = mUse.Id;
                mPointLog.Id = Guid.NewGuid();

                _plService.InsertPointLog(mPointLog);
                // The deduction changes only the in-memory member and is persisted by
                // UpdateMemCard below.
                mem.Point = mem.Point - decimal.Parse(SumMoney);
            }

            var message = "";
            //积分消费
            if (MemberLevelId != null)//会员等级调整
            {
                // The level is replaced whenever an id is posted. The SMS is sent only when both
                // the relegation flag and the system SMS flag equal 1, and it uses the name of the
                // new level.
                mem.Level = MemberLevelId.Value;
                if (sysArguments.IsSmsMemRelegation == 1 && sysArguments.IsSystemSms == 1)
                {
                    var smsTo = new Dictionary<string, string>();
                    var level = _llService.GetById(mem.Level);
                    smsTo.Add(mem.Mobile, mem.CardName + "等级变动，您的新等级为" + level.LevelName + "。");
                    SmsUtil.SendSms(out message, SmsType.Event, smsTo);

                }
            }
            // A single update saves both the point deduction and any level change.
            _msService.UpdateMemCard(mem);

            GiftList gl = null;
            //礼品记录
            var mGift = new GiftLog();

            // DateTime.Now is read again, so this bill code can differ from the point log's code
            // by a few milliseconds. The gift lines below reuse this code to link to the log.
            mGift.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            mGift.MemId = mem.Id;
            mGift.CardId = mem.CardId;
            mGift.CardName = mem.CardName;
            mGift.ExcNum = 0;
            // ExcPoint records the whole SumMoney total, and Remark stores the PassDateChange text
            // as posted.
            mGift.ExcPoint = decimal.Parse(SumMoney);
            mGift.Remark = PassDateChange;
            mGift.ExcType = 0;
            mGift.CreateTime = DateTime.Now;
            mGift.RevokeTime = DateTime.Now;
            mGift.CompId = Guid.NewGuid();
            mGift.ShopId = Guid.NewGuid();
            mGift.MasterName = mUse.MasterName;
            mGift.MasterId = mUse.Id;
            mGift.Id = Guid.NewGuid();

            _mgService.InsertGiftLog(mGift);
            // A second SMS writes into the same message variable, so the returned MassgerCode
            // reflects the last SMS sent.
            if (sysArguments.IsSmsMemGiftExchange == 1 && sysArguments.IsSystemSms == 1)
            {
                var smsTo = new Dictionary<string, string>();
                smsTo.Add(mem.Mobile, mem.CardName + "礼品兑换成功，消费积分：" + SumMoney + "。");
                SmsUtil.SendSms(out message, SmsType.Event, smsTo);
            }
            //礼品记录表
            for (var i = 0; i < ids.Length; i++)
            {
                gl = new GiftList();

                var good = _mService.GetById(ids[i]);
                // Stock falls by the exchanged quantity. For example, Count 10 with counts[i] 3
                // becomes 7.
                good.Count = good.Count - counts[i];
                gl.BillCode = mGift.BillCode;
                gl.GiftId = good.Id;
                gl.GiftType = good.GoodsType;
                gl.GiftCode = good.GoodsId;
                gl.GiftName = good.GoodsName;
                gl.GiftPoint = cpoint[i];
                gl.ExcNum = counts[i];
                gl.Id = Guid.NewGuid();
                _mtService.InsertGiftList(gl);
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "兑换积分商品成功", "商品" + good.GoodsName + "消费积分" + cpoint[i]);
                _mService.UpdateGoodsInfo(good);
            }
            // Returns the updated member, the gift bill code and the SMS result text.
            return Json(new { CardList = mem, GiftBill = mGift.BillCode, MassgerCode = message }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有商品分类
        /// </summary>
        /// <returns></returns>
        public JsonResult GoodClassList()
        {
            // Like GoodClass, this reads only the first 100 classes, but returns the full entities
            // rather than an id-to-name map.
            var data = _gcService.GetAllGoodsClass(null, 0, 100);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 保存套餐
        /// </summary>
        /// <param name="Package"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SavePackage(GoodsPackage Package, GoodsPackageList[] list)
        {
            // The operator is resolved from the cookie before either branch, and the same parse
            // failures apply as in SaveGift.
            var mUse = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            //保存
            if (Package.Id == Guid.Empty)
            {
                Package.CreateTime = DateTime.Now;

                Package.CompId = Guid.NewGuid();
                Package.ShopId = Guid.NewGuid();
                Package.MasterName = mUse.MasterName;
                Package.MasterId = mUse.Id;
                Package.Id = Guid.NewGuid();

                _gpService.InsertGoodsPackage(Package);

                for (int i = 0; i < list.Length; i++)
                {
                    list[i].PackageId = Package.Id;
                    list[i].CompId = Guid.NewGuid();
                    list[i].ShopId = Guid.NewGuid();
                    list[i].MasterName = mUse.MasterName;
                    list[i].MasterId = mUse.Id;
                    list[i].Id = Guid.NewGuid();

                    _glService.InsertGoodsPackageList(list[i]);
                }
            }
            else //修改
            {
                // Editing copies only the listed fields onto the stored package. Fields not listed
                // keep their stored values.
                var gp = _gpService.GetById(Package.Id);
                gp.PackageName = Package.PackageName;
                gp.Money = Package.Money;
                gp.Point = Package.Point;
                gp.IsEnable = Package.IsEnable;
                gp.Count = Package.Count;
                gp.Remark = Package.Remark;
                _gpService.UpdateGoodsPackage(gp);

                // All existing detail lines are deleted and the posted ones are inserted with new
                // Ids, so line Ids change on every save. An empty array leaves the package with no
                // lines.
                _glService.DeleteByPackageId(gp.Id);

                for (int i = 0; i < list.Length; i++)
                {
                    list[i].PackageId = Package.Id;
                    list[i].CompId = Guid.NewGuid();
                    list[i].ShopId = Guid.NewGuid();
                    list[i].MasterName = mUse.MasterName;
                    list[i].MasterId = mUse.Id;
                    list[i].Id = Guid.NewGuid();

                    _glService.InsertGoodsPackageList(list[i]);
                }
            }
            // Both branches return the literal "0".
            return Json("0", JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 根据货号查询商品是否重复
        /// </summary>
        /// <param name="NameCode">货号</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult CustomerByCode(string NameCode)
        {
            // Returns whatever the service finds for the code, and the client decides from that
            // whether it is a duplicate.
            var data = _mService.GetGoodsCode(NameCode);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 删除套餐
        /// </summary>
        /// <param name="Id">套餐编号</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult DelPack(string Id)
        {
            // Detail lines are removed before the package itself. An Id that is not a Guid throws
            // in Guid.Parse before any delete.
            _glService.DeleteByPackageId(Guid.Parse(Id));
            _gpService.DeleteById(Guid.Parse(Id));
            return Json(Id, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="good">商品信息</param>
        /// <returns>主键</returns>
        [HttpPost]
        public JsonResult Save(GoodsInfo good)
        {
            // Starts as Guid.Empty, and both branches overwrite it with the saved entity's Id.
            Guid id = Guid.Empty;
            //保存
            if (good.Id == Guid.Empty)
            {
                good.CreateTime = DateTime.Now;

                good.Id = Guid.NewGuid();
                // New goods get a millisecond timestamp as GoodsId, which replaces any GoodsId
                // that was posted.
                good.GoodsId = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                _mService.InsertGoodsInfo(good);
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加商品", "添加商品" + good.GoodsName + "成功！");
                id = good.Id;
            }
            else//修改
            {
                // Editing loads the stored entity and copies the listed fields onto it. GoodsId
                // and any field not listed keep their stored values.
                var goods = _mService.GetById(good.Id);
                goods.GoodsName = good.GoodsName;
                goods.NameCode = good.NameCode;
                goods.GoodsClass = good.GoodsClass;
                goods.GoodsType = good.GoodsType;
                goods.Count = good.Count;
                goods.Price = good.Price;
                goods.IsPoint = good.IsPoint;
                goods.IsDiscount = good.IsDiscount;
                goods.Images = good.Images;
                goods.ExchangePoint = good.ExchangePoint;
                goods.MeasureUnit = good.MeasureUnit;
                goods.PointType = good.PointType;
                goods.PriceNum = good.PriceNum;
                goods.PriceUnit = good.PriceUnit;
                goods.MinDiscount = good.MinDiscount;
                goods.XPrice = good.XPrice;
                good.CreateTime = DateTime.Now;
                _mService.UpdateGoodsInfo(goods);
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改商品", "修改商品" + goods.GoodsName + "成功！");
                id = goods.Id;
            }
            return Json(id, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>生死</returns>
        [HttpPost]
        public JsonResult Del(Guid id)
        {
            // Returns 1 on success and 0 when any exception is thrown by the delete or by the log
            // write that follows it.
            int s;
            try
            {
                _mService.DeleteById(id);
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "商品删除成功", "商品id" + id + "删除成功");
                s = 1;
            }
            catch
            {
                s = 0;
            }
            return Json(s, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 根据GiftType获得GoodsInfo表中对应的数据
        /// </summary>
        /// <param name="id">GiftType</param>
        /// <returns> GoodsInfo</returns>
        public JsonResult CustomerByGift(int id)
        {
            // Only the first 100 matches (sk 0, ps 100) are returned.
            var data = _mService.GetByGift(id, 0, 100);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 根据GSNo获得GoodsInfo表中对应的数据
        /// </summary>
        /// <param name="id">GiftType</param>
        /// <returns> GoodsInfo</returns>
        public JsonResult CustomerByGiftId(string id)
        {
            var data = _mService.GetByGiftId(id);
            // Total is always 1, whatever the service returns.
            return Json(new { Total = 1, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 根据物品类型查出GoodsInfo表中对应的数据
        /// </summary>
        /// <param name="id">物品类型标识</param>
        /// <returns>GoodsInfo</returns>
        public JsonResult CustomerByGoodsGift(int ps, int sk, int id)
        {
            var data = _mService.GetByGoodsTypeGift(id, sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 根据物品类型查出GoodsInfo表中对应的数据
        /// </summary>
        /// <param name="id">物品类型标识</param>
        /// <returns>GoodsInfo</returns>
        public JsonResult CustomerByGoodsType(int ps, int sk, int id)
        {
            var data = _mService.GetByGoodsType(id, sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 条件查询
        /// </summary>
        /// <param name="goods"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult CustomerByGoods(GoodsInfo goods)
        {
            // The posted GoodsInfo serves as the filter, and only the first 10 matches are
            // returned.
            var data = _mService.CustomerByGoods(goods, 0, 10);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 通过套餐查询是所有正常商品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult getByPackage(int ps, int sk, Guid id)
        {
            // Returns a page of the package's detail lines, with the package record itself under
            // the Cash key.
            var datas = _glService.GetAllGoodsPackageLists(id, sk, ps);
            var data = _gpService.GetById(id);
            return Json(new { Cash = data, Datas = datas }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有正常商品除商品和套餐的所有商品列表
        /// </summary>
        /// <param name="ps">每页数量</param>
        /// <param name="sk">起始页</param>
        /// <returns></returns>
        public JsonResult PackageByGoods(int ps, int sk)
        {
            var data = _mService.PackageByGoods(sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Like 模糊查询查查询对应商品名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public JsonResult GetByName(string name)
        {
            // Returns at most 10 name matches, as a plain list without a Total wrapper.
            return Json(_mService.GetByName(name, 0, 10), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 根据主键获得商品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult Get(Guid id)
        {
            return Json(_mService.GetById(id), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有记录
        /// </summary>
        /// <returns></returns>
        public JsonResult GetAllDatas(int ps, int sk, string[] bian)
        {
            // The array of codes is passed to the gift-line service together with the paging
            // values.
            var data = _mtService.GetByAllGiftCode(bian, sk, ps);
            return Json(new { Total = data.TotalCount, Datas = data }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获得所有商品信息编号
        /// </summary>
        /// <returns></returns>
        public JsonResult GetaAllGoodsID()
        {
            var datas = _mService.GetAllGoodsIds();
            return Json(datas, JsonRequestBehavior.AllowGet);
        }

        #region 导出数据

        /// <summary>
        /// Builds an .xls workbook with one sheet, writes it into dir, and returns only the file
        /// name. The caller combines that name with its own path.
        /// </summary>
        private string SaveFile(string dir, List<biao> list, string[] columns = null)
        {
            // DateTime.Now.ToString() depends on the current culture. Spaces, dashes, colons and
            // slashes are removed so the text can serve as both the sheet name and the file name.
            var datetime = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            IWorkbook workbook = new HSSFWorkbook();
            var sheet1 = workbook.CreateSheet(datetime);
            // Row 0 is created up front so it can hold the column headers.
            var rows = sheet1.CreateRow(0);
            if (columns == null)
            {
                for (var i = 0; i < list.Count; i += 2)
                {
                    var rowtemp = sheet1.CreateRow(i);
                    rowtemp.CreateCell(0).SetCellValue(list[i].BillCode);
                    rowtemp.CreateCell(1).SetCellValue(list[i].CardId);
                    rowtemp.CreateCell(2).SetCellValue(list[i].CardName);
                    rowtemp.CreateCell(3).SetCellValue(list[i].GiftName);
                    rowtemp.CreateCell(4).SetCellValue(list[i].ExcNum.ToString());
                    rowtemp.CreateCell(5).SetCellValue(list[i].ExcPoint.ToString());
                    rowtemp.CreateCell(6).SetCellValue(list[i].CreateTime.ToString());
                    rowtemp.CreateCell(7).SetCellValue(list[i].MasterName);
                }
            }
            else
            {
                // One header cell is written per label in columns.
                for (var j = 0; j < columns.Length; j++)   //设置列头
                {
                    rows.CreateCell(j).SetCellValue(columns[j]);
                }
                //建立内容行
                if (list != null)
                {
                    // Data rows are shifted down by one: row y holds list[y-1], so 3 items fill
                    // rows 1 to 3. A null list produces a file with headers only.
                    var ymax = list.Count + 1;
                    for (var y = 1; y < ymax; y++)
                    {
                        var l = y - 1;
                        var rowtemp = sheet1.CreateRow(y);

                        rowtemp.CreateCell(0).SetCellValue(list[l].BillCode);
                        rowtemp.CreateCell(1).SetCellValue(list[l].CardId);
                        rowtemp.CreateCell(2).SetCellValue(list[l].CardName);
                        rowtemp.CreateCell(3).SetCellValue(list[l].GiftName);
                        rowtemp.CreateCell(4).SetCellValue(list[l].ExcNum.ToString());
                        rowtemp.CreateCell(5).SetCellValue(list[l].ExcPoint.ToString());
                        rowtemp.CreateCell(6).SetCellValue(list[l].CreateTime.ToString());
                        rowtemp.CreateCell(7).SetCellValue(list[l].MasterName);
                    }
                }
            }

            //保存
            FileStream fs_xls = new FileStream(Path.Combine(dir, datetime + ".xls"), FileMode.Create);
            workbook.Write(fs_xls);
            fs_xls.Close();
            return datetime + ".xls";
        }

        /// <summary>
        /// Reads the first value of the first posted form field as JSON. The table rows inside it
        /// are themselves a JSON string in jsdt, which is deserialised a second time into biao
        /// rows.
        /// </summary>
        [HttpPost]
        public string OutputPayCount()
        {
            string json = Request.Form.GetValues(0)[0];

            JsonObj s = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<JsonObj>(json);
            //获取发出来的相关数据，包括日期、店编号等
            List<biao> gs = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<biao>>(s.jsdt);
            //获取发出来的异步数据的表格列表信息，然后反序列化为List具体有什么方法序列化看javascript的相关说明

            string uploaddir = Server.MapPath("~/uploads"); //设置系统临时目录
            // The eight header labels line up with the eight cells that SaveFile writes per row,
            // in the same order.
            return SaveFile(uploaddir, gs, new[] { "兑换单号", "会员卡号", "会员名称", "礼品名称", "兑换数量", "消费积分", "兑换时间", "操作员编号" });
        }

        #endregion

    }

    /// <summary>
    /// Shape of the posted export request. Of its properties, OutputPayCount reads only jsdt.
    /// </summary>
    public class JsonObj
    {
        public string cardid { get; set; }
        public string giftname { get; set; }
        public string end { get; set; }
        public string start { get; set; }
        public string jsdt { get; set; }
    }

    /// <summary>
    /// One exported gift-exchange row. Its fields are written to columns 0 to 7 in declaration
    /// order, and the numbers and time are written as text.
    /// </summary>
    public class biao
    {
        public string BillCode;
        public string CardId;
        public string CardName;
        public string GiftName;
        public decimal ExcNum;
        public decimal ExcPoint;
        public DateTime CreateTime;
        public string MasterName;
    }
}
