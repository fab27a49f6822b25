/*
 * Exposes one JSON endpoint for member-facing clients. Index reads fun, name and pwd from the
 * query string, authenticates the member through the card service, then dispatches on fun to one
 * handler and serializes whatever that handler returns. Each handler reads its own arguments from
 * the request and calls the injected services to look up, insert or update member cards, gift
 * records, notices, messages and log entries. Results are either status codes such as 1, 2, 3 or
 * -1, or data objects. ModelMem, UpdateModelMem and StockOrder take the authenticated member so
 * they can refuse cards that belong to someone else. The MasterId property parses the "u" cookie,
 * so handlers that create records or write logs need that cookie.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Goods;
using BrisaTec.Services.Sys;
using BrisaTec.Services.Logging;
using BrisaTec.Core.Domain.Customers;
using Newtonsoft.Json;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Services.Gift;
using BrisaTec.Services.Setup;
using BrisaTec.Core.Domain.Setup;

namespace SoldaVio.Controllers
{
    /// <summary>
    /// Inherits from BaseHqController; every service below is supplied through the constructor and
    /// kept read-only for the life of the controller instance.
    /// </summary>
    public class InterfaceController : BaseHqController
    {
        /// <summary>
        /// Each field is assigned once in the constructor, and handlers use only the services they
        /// need; _mService, the member card service, is used by most of them.
        /// </summary>
        private readonly IPointLogService _mpService;
        private readonly IGiftLogService _mglService;
        private readonly IGiftListService _mgtService;
        private readonly IMemCardService _mService;
        private readonly IMemLevelService _llService;
        private readonly IPayLogService _lplService;
        private readonly IOrderLogService _loService;
        private readonly IGoodsClassService _lcService;
        private readonly IWeixinNoticeService _lwService;
        private readonly IMasterService _mrService;
        private readonly IWeixinMessageService _lmService;
        private readonly IActivityService _activityService;
        private readonly IGoodsInfoService _mgService;
        private readonly ILogger _logger;
        private readonly ISysArgumentsService _sysService;
        /// <summary>
        /// The parameter order differs from the field order, but each parameter is stored in its
        /// matching field and none of them is checked for null here.
        /// </summary>
        public InterfaceController(ISysArgumentsService sysService, IGiftLogService mglService, IGiftListService mgtService, IMasterService mrService, IWeixinMessageService lmService, IWeixinNoticeService lwService, IActivityService activityService, IPayLogService lplService, IGoodsClassService lcService, IOrderLogService loService, IPointLogService mpService,IGoodsInfoService mgService, IMemLevelService llService, IMemCardService mService, ILogger logger
            )
        {
            this._sysService = sysService;
            this._mService= mService;
            this._lplService = lplService;
            this._mglService = mglService;
            this._mgtService = mgtService;
            this._mrService = mrService;
            this._lmService = lmService;
            this._activityService = activityService;
            this._lcService = lcService;
            this._lwService = lwService;
            this._loService = loService;
            this._mpService = mpService;
            this._llService = llService;
            this._mgService = mgService;
            this._logger = logger;
        }
        
        //
        // GET: /Interface/
        public JsonResult Index()
        {
            // All dispatch inputs come from the query string, which is why the endpoint works with
            // plain GET requests.
            string fun = Request.QueryString["fun"];
            string name = Request.QueryString["name"];
            string pwd = Request.QueryString["pwd"];
            string CompID = Request.QueryString["CompID"];
            // Missing fun, name or pwd throws instead of returning a JSON code, so the caller gets
            // an error response rather than "0" or "-1".
            if (string.IsNullOrEmpty(fun) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd))
            {
                throw new Exception("fun或者name或则pwd参数未提供");
            }

            // The card is looked up by login name and password; a null result means no match and
            // is answered with "-1".
            MemCard member = _mService.GetByMemLogin(name, pwd);
            if(member != null)
            {
                // A found card whose stored PassWord differs from pwd is answered with "0"; string
                // inequality here is ordinal and case-sensitive.
                if (pwd != member.PassWord) return Json("0", JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json("-1", JsonRequestBehavior.AllowGet);
            }
             // isok starts as an empty string, so an unrecognized fun value is answered with JSON
             // "" rather than an error.
             object isok = "";
             // Case labels match exactly, including letter case; for example fun=getWeixinNotice
             // is handled but fun=getweixinnotice falls through to the empty reply.
             switch(fun)
             {
                 case "addmem":
                     isok = AddMem();
                     break;
                 case "smem":
                     isok = AddShareMem(); 
                     break;
                 case "modelmem":
                     isok = ModelMem(member);
                     break;
                 case "updatemodelmem":
                     isok = UpdateModelMem(member);
                     break;
                 case "giftgoods":
                     isok = GiftGoods();
                     break;
                 case "updatepwd":
                     isok = UpdatePwd();
                     break;
                    //生成礼品订单总表
                 case "stockorder":
                     isok = StockOrder(member);
                     break;
                 case "getpoint":
                     isok = getPoint();
                     break;
                 case "getpaylog":
                     isok = getPayLog();
                     break;
                 case "getorderlog":
                     isok = getOrderLog();
                     break;
                 case "getWeixinNotice":
                     isok = getWeixinNotice();
                     break;
                 case "addWeixinMessage":
                     isok = AddWeixinMessage();
                     break;
                 case "getWeixinMessage":
                     isok = getWeixinMessage();
                     break;
                 case "GoodsClasslist":
                     isok = GoodsClasslist();
                     break;
                 case "getActivityinfo":
                     isok = Activitylist();
                     break;
             }

             // AllowGet is needed because MVC refuses to serialize a JsonResult for a GET request
             // without it. When a handler itself returns a JsonResult, that result object becomes
             // the data here, so its payload sits under its Data property.
             return Json(isok, JsonRequestBehavior.AllowGet);
        }

        //添加会员
        private int AddMem()
        {
            // The "u" cookie must hold an account Guid; a missing cookie or malformed value throws
            // before anything is written, and the loaded account supplies MasterName.
            var model = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            MemCard card = new MemCard();
            string tel = Request.QueryString["Mobile"];
            string memlevelid = Request.QueryString["MemLevelid"];
            string memname = Request.QueryString["UserName"];
            string micro = Request.QueryString["MemWeChat"];
            // CheckUnique on the mobile number gates creation: the method returns 2 when the
            // number is taken and 1 after inserting, and the mobile number also becomes CardId.
            if (_mService.CheckUnique(tel))
            {
                card.Id = Guid.NewGuid();
                card.CardId = tel;
                // When no system argument row exists, a fresh SysArguments supplies the
                // MemberDefaultPassword value.
                card.PassWord = (_sysService.GetTopOne() ?? new SysArguments()).MemberDefaultPassword;//系统参数里的会员默认密码
                // MemLevelid must be a Guid string; Guid.Parse throws on null or malformed input,
                // so nothing is inserted.
                card.Level = Guid.Parse(memlevelid);
                card.CardName = memname;
                card.Mobile = tel;
                // The remaining assignments give a new card zeroed balances and counters, State
                // and IsDelete of 0, and "0" for the region fields.
                card.Sex = "男";
                card.State = 0;
                card.Referer = "";
                card.Staff = 0;
                card.Money = 0;
                card.TotalBuy = 0;
                card.Point = 0;
                card.TotalPay = 0;
                card.TotalCount = 0;
                card.CreateTime = DateTime.Now;
                card.IsDelete = 0;
                card.MasterId = MasterId;
                card.Avatar = "http://localhost:6146/Content/images/upload_pic.jpg";
                card.Province="0";
                card.City="0";
                card.Area="0";
                card.MasterName = model.MasterName;
                card.MicroLetterId = micro;

                // The card is inserted before the log entry is written, so a logging failure still
                // leaves the card saved.
                _mService.InsertMemCard(card);

                _logger.InsertLog(MasterId, LogLevel.Information, "会员添加成功", "会员" + card.CardName + "添加成功！");
                return 1;
            }
            else
            {
                return 2;
            }
        }

        //添加分享会员
        private int AddShareMem()
        {
            // Follows the same creation path as AddMem, but requires an existing referrer card
            // found through MemWeChat. It returns 1 when inserted, 2 when the mobile number is
            // taken and 3 when no referrer is found.
            var model = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            MemCard card = new MemCard();
            string tel = Request.QueryString["Mobile"];
            string memlevelid = Request.QueryString["MemLevelid"];
            string memname = Request.QueryString["UserName"];
            string micro = Request.QueryString["MemWeChat"];
            if (_mService.CheckUnique(tel))
            {
                card.Id = Guid.NewGuid();
                card.CardId = tel;
                card.PassWord = (_sysService.GetTopOne() ?? new SysArguments()).MemberDefaultPassword;//系统参数里的会员默认密码
                card.Level = Guid.Parse(memlevelid);
                card.CardName = memname;
                card.Mobile = tel;
                card.Sex = "男";
                card.State = 0;
                card.Referer = "";
                card.Staff = 0;
                card.Money = 0;
                card.TotalBuy = 0;
                card.Point = 0;
                card.Avatar = "http://localhost:6146/Content/images/upload_pic.jpg";
                card.Province="0";
                card.City="0";
                card.Area="0";
                card.MasterName = model.MasterName;
                card.TotalPay = 0;
                card.TotalCount = 0;
                card.CreateTime = DateTime.Now;
                card.IsDelete = 0;
                 // Here MicroLetterId is set from the mobile number, because MemWeChat identifies
                 // the referrer rather than the new member.
                 card.MicroLetterId = tel;
                card.MasterId = MasterId;

                 // The referrer lookup happens before the insert, so returning 3 leaves nothing
                 // saved.
                 MemCard refmodel = _mService.GetModelByMemWeChat(micro);
                 if (refmodel != null)
                 {
                     
                     // Referer extends the referrer's ExtTree with the new card Id after a "|".
                     // For example, a referrer ExtTree "A" and new Id B give Referer "A|B", while
                     // the new card's own ExtTree becomes just the referrer's Id.
                     card.Referer = refmodel.ExtTree + "|" + card.Id;
                     card.ExtTree = refmodel.Id.ToString();
                     card.RefererName = refmodel.CardName;
                 }
                 else
                 {
                     return 3;
                 }

                
                _mService.InsertMemCard(card);

                _logger.InsertLog(MasterId, LogLevel.Information, "会员添加成功", "会员" + card.CardName + "添加成功！");
                return 1;
            }
            else
            {
                return 2;
            }
        }

        //查看详细信息
        private object ModelMem(MemCard member)
        {
            // MemWeChat selects the card, and the check below compares it with the authenticated
            // member, so a valid id belonging to another member returns "-1".
            string MemWeChat = Request.QueryString["MemWeChat"];
            MemCard model = _mService.GetModelByMemWeChat(MemWeChat);
            //只能查看登录会员自己的资料
            if (model == null || model.Id != member.Id) return "-1";
            // The card's Level Guid selects the MemLevel whose LevelName and MemLevelPurl go into
            // the reply.
            MemLevel lmodel = _llService.GetById(model.Level);
            // Birthday is split into three strings, with 1980, 1 and 1 used when the card has
            // none; a null Birthday therefore returns Birthday "1980", Bmonth "1" and Bday "1".
            string byear = "1980";
            string bmonth = "1";
            string bday = "1";
            if(model.Birthday!=null)
            {
                byear = model.Birthday.Value.Year.ToString();
                bmonth = model.Birthday.Value.Month.ToString();
                bday = model.Birthday.Value.Day.ToString();
                 
            }
            // The anonymous object limits the reply to the listed fields, and PassWord is not
            // among them.
            return new{
                MemLevelPurl = lmodel.MemLevelPurl,
                State = model.State,
                PassDate = model.PassDate,
                IsDelete=model.IsDelete,
                CreateTime = model.CreateTime,
                Id= model.Id,
                CardId = model.CardId,
                CardName = model.CardName,
                Mobile = model.Mobile,
                Sex = model.Sex,
                Birthday=byear,
                Bmonth=bmonth,
                Bday=bday,
                Point = model.Point,
                Money = model.Money,
                TotalCount = model.TotalCount,
                LevelName = lmodel.LevelName,
                Address=model.Address
            };
        }

        //修改资料
        private int UpdateModelMem(MemCard member)
        {
            // Ownership is checked the same way as in ModelMem; -1 means there is no such card or
            // it is not the caller's own.
            string MemWeChat = Request.QueryString["MemWeChat"];
            MemCard model = _mService.GetModelByMemWeChat(MemWeChat);
            //只能修改登录会员自己的资料
            if (model == null || model.Id != member.Id) return -1;

            // The birthday parts start at 1980, 1 and 1 and are replaced only by non-empty
            // parameters, but the birthday is always rewritten; sending none of the three stores
            // 1980-01-01.
            int byear = 1980;
            int bmonth = 1;
            int bday = 1;
            // Each text field changes only when its parameter is non-empty, so a blank value
            // cannot clear CardName, Mobile, Sex or Address.
            if (!string.IsNullOrEmpty(Request.QueryString["CardName"]))
            {
                model.CardName = Request.QueryString["CardName"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["Mobile"]))
            {
                model.Mobile = Request.QueryString["Mobile"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["Sex"]))
            {
                model.Sex = Request.QueryString["Sex"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["BirthdayYear"]))
            {
                // int.Parse throws on non-numeric input, which aborts the method before anything
                // is saved.
                byear = int.Parse(Request.QueryString["BirthdayYear"]);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["BirthdayMonth"]))
            {
                bmonth = int.Parse(Request.QueryString["BirthdayMonth"]);;
            }
            if (!string.IsNullOrEmpty(Request.QueryString["BirthdayDay"]))
            {
                bday = int.Parse(Request.QueryString["BirthdayDay"]);;
            }
            if (!string.IsNullOrEmpty(Request.QueryString["Address"]))
            {
                model.Address = Request.QueryString["Address"];
            }
            // The DateTime constructor throws ArgumentOutOfRangeException for impossible dates
            // such as month 13 or day 30 in February, so nothing is saved in that case.
            model.Birthday = new DateTime(byear, bmonth, bday);
            _mService.UpdateMemCard(model);
            _logger.InsertLog(MasterId, LogLevel.Information, "会员修改成功", model.CardName + "修改包括：更改状态，修改密码，会员延期");
            return 1;
        }
        
         //查看礼品列表
        private JsonResult GiftGoods()
        {
            // page and rows must be present and numeric, otherwise int.Parse throws; the paged
            // list is returned already wrapped in a JsonResult.
            int page=int.Parse(Request.QueryString["page"]);
             int rows=int.Parse(Request.QueryString["rows"]);
            IPagedList<GoodsInfo> model = _mgService.GetByGoodsTypeGift(1,page,rows);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        //修改密码
        private int UpdatePwd()
        {
            // The card is located by MemWeChat; the method returns 2 when Lpwd differs from the
            // stored password and 1 after NewPwd is saved.
            string MemWeChat = Request.QueryString["MemWeChat"];
            string pwd1 = Request.QueryString["Lpwd"];
            string pwd2 = Request.QueryString["NewPwd"];
            MemCard model = _mService.GetModelByMemWeChat(MemWeChat);

            // A MemWeChat value that matches no card leaves model null, and the PassWord access
            // then throws.
            if (!model.PassWord.Equals(pwd1))
            {
                return 2;
            }
            else
            {

                model.PassWord = pwd2;
                // Here the log entry is written before the card update, the reverse of the order
                // in UpdateModelMem.
                _logger.InsertLog(MasterId, LogLevel.Information, "会员修改成功", model.CardName + "修改包括：更改状态，修改密码，会员延期");
                _mService.UpdateMemCard(model);
                return 1;
            }
        }

        //获取所有微信所有的公告
        public JsonResult getWeixinNotice()
        {
            // page, rows and type are all required numeric parameters and are passed unchanged to
            // GetAllWeixinNotices.
            int page = int.Parse(Request.QueryString["page"]);
            int rows = int.Parse(Request.QueryString["rows"]);
            int type = int.Parse(Request.QueryString["type"]);
            return Json(_lwService.GetAllWeixinNotices(page, rows, type), JsonRequestBehavior.AllowGet);
        }

        //添加分享信息
        public JsonResult AddWeixinMessage()
        {
            string nickname = Request.QueryString["nickname"];
            string content = Request.QueryString["content"];
            string microLetterId = Request.QueryString["MemWeChat"];

            // Each call inserts a new message with a fresh Guid and the current local time, then
            // reports 1. Its fields are not checked, so null parameters are passed on as given.
            WeixinMessage log = new WeixinMessage();
            log.Name = nickname;
            log.Content = content;
            log.Id = Guid.NewGuid();
            log.MicroLetterID = microLetterId;
            log.CreateTime = DateTime.Now;
            _lmService.InsertWeixinMessage(log);

            return Json(1, JsonRequestBehavior.AllowGet);
        }

        //获取对应的微信分享信息
        public JsonResult getWeixinMessage()
        {
            // Messages are filtered by the MemWeChat value and paged by page and rows.
            string microLetterId = Request.QueryString["MemWeChat"];
            WeixinMessage log = new WeixinMessage();
            int page = int.Parse(Request.QueryString["page"]);
            int rows = int.Parse(Request.QueryString["rows"]);
            return Json(_lmService.GetAllWeixinMessages(page, rows, microLetterId), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 会员积分记录
        /// </summary>
        /// <returns></returns>
        private JsonResult getPoint()
        {
            // The result is a GetDataList. Its DataItem holds one entry per point log, each with
            // the day, weekday and yyyyMMdd string of that log plus the whole page as Data. Its
            // DataItemMonth holds at most one yyyyMM number, taken from the first log.
            int page = int.Parse(Request.QueryString["page"]);
            int rows = int.Parse(Request.QueryString["rows"]);
            List<GetDataList> Models = new List<GetDataList>();
            List<long> pl = new List<long>();
            GetDataList page1 = new GetDataList();
            // A missing memID is replaced by "0", which is not a valid Guid, so Guid.Parse throws
            // and memID is in effect required.
            var memID = Guid.Parse(Request.QueryString["memID"] != null ? Request.QueryString["memID"] : "0");
            var query = new List<PointLog>();
            // Request[...] searches the query string, form, cookies and server variables, while
            // the parse below reads only the query string. The value must be exactly eight digits
            // in yyyyMMdd form, or ParseExact throws.
            if (string.IsNullOrEmpty(Request["datetimemonth"]))
            {
                query = _mpService.getAllList(page, rows, memID, null);
            }
            else
            {
                query = _mpService.getAllList(page, rows, memID, DateTime.ParseExact(Request.QueryString["datetimemonth"], "yyyyMMdd", null));
            }
            foreach (PointLog S in query)
            {
                GetDataList page2 = new GetDataList();
                // Data repeats the whole query list in every entry, so a page of n logs serializes
                // that list n times.
                var s = new
                {
                    Data = query,
                    Days = S.CreateTime.ToString("yyyy年MM月dd日"),
                    Weeks = S.CreateTime.DayOfWeek,
                    Months = S.CreateTime.ToString("yyyyMMdd")
                };
                page2.DataItem = s;
                Models.Add(page2);
            }
            if (query.Count > 0)
            {
                // Only the first log's month is recorded, as a number equal to year times 100 plus
                // month, so year Y and month 7 give Y*100+7.
                pl.Add(long.Parse(query[0].CreateTime.ToString("yyyyMM")));
            }
            page1.DataItem = Models;
            page1.DataItemMonth = pl;
            return Json(page1, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 会员消费记录
        /// </summary>
        /// <returns></returns>
        private JsonResult getPayLog()
        {
            // Builds the same response shape as getPoint and follows the same parameter rules,
            // over pay logs from the pay log service.
            int page = int.Parse(Request.QueryString["page"]);
            int rows = int.Parse(Request.QueryString["rows"]);
            List<GetDataList> Models = new List<GetDataList>();
            List<long> pl = new List<long>();
            GetDataList page1 = new GetDataList();
            var memID = Guid.Parse(Request.QueryString["memID"] != null ? Request.QueryString["memID"] : "0");
            var query = new List<PayLog>();
            if (string.IsNullOrEmpty(Request["datetimemonth"]))
            {
                query = _lplService.getAllList(page, rows, memID, null);
            }
            else
            {
                query = _lplService.getAllList(page, rows, memID, DateTime.ParseExact(Request.QueryString["datetimemonth"], "yyyyMMdd", null));
            }
            foreach (PayLog S in query)
            {
                GetDataList page2 = new GetDataList();
                var s = new
                {
                    Data = query,
                    Days = S.CreateTime.ToString("yyyy年MM月dd日"),
                    Weeks = S.CreateTime.DayOfWeek,
                    Months = S.CreateTime.ToString("yyyyMMdd")
                };
                page2.DataItem = s;
                Models.Add(page2);
            }
            if (query.Count > 0)
            {
                pl.Add(long.Parse(query[0].CreateTime.ToString("yyyyMM")));
            }
            page1.DataItem = Models;
            page1.DataItemMonth = pl;
            return Json(page1, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 会员订单
        /// </summary>
        /// <returns></returns>
        private JsonResult getOrderLog()
        {
            // Builds the same response shape as getPoint, over order logs; either branch passes
            // page, rows, the memID Guid and 0 to GetMemIdAll.
            int page = int.Parse(Request.QueryString["page"]);
            int rows = int.Parse(Request.QueryString["rows"]);
            List<GetDataList> Models = new List<GetDataList>();
            List<long> pl = new List<long>();
            GetDataList page1 = new GetDataList();
            // memID is parsed here and again in the calls below, and each parse throws when it is
            // missing or not a Guid.
            var memID = Guid.Parse(Request.QueryString["memID"] != null ? Request.QueryString["memID"] : "0"); 
            var query = new List<OrderLog>();
            if (string.IsNullOrEmpty(Request["datetimemonth"]))
            {
                query = _loService.GetMemIdAll(page, rows, Guid.Parse(Request.QueryString["memID"]), 0);
            }
            else
            {
                 query = _loService.GetMemIdAll(page, rows, Guid.Parse(Request.QueryString["memID"]), 0);
            }
            foreach (OrderLog S in query)
            {
                GetDataList page2 = new GetDataList();
                var s = new
                {
                    Data = query,
                    Days = S.CreateTime.ToString("yyyy年MM月dd日"),
                    Weeks = S.CreateTime.DayOfWeek,
                    Months = S.CreateTime.ToString("yyyyMMdd")
                };
                page2.DataItem = s;
                Models.Add(page2);
            }
            if (query.Count > 0)
            {
                pl.Add(long.Parse(query[0].CreateTime.ToString("yyyyMM")));
            }
            page1.DataItem = Models;
            page1.DataItemMonth = pl;
            return Json(page1, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Envelope for the log endpoints; its properties are typed object so a list, a number list
        /// or an anonymous value can be assigned and serialized.
        /// </summary>
        public class GetDataList
        {
            public object Money { get; set; }
            public object DataItem { get; set; }
            public object DataItemMonth { get; set; }
        }

        //获取商品分类
         public object GoodsClasslist()
         {
             // The raw service result is returned and serialized by Index; its arguments are
             // fixed, so the caller cannot filter or page.
             return _lcService.GetAllGoodsClass(null, 0, 100);
         }
         public object Activitylist()
         {
             // Works like GoodsClasslist, with fixed arguments and a raw result that Index
             // serializes.
             return _activityService.GetAllActivitys(null, 0, 100);
         }

        /// <summary>
        /// The cookie is read again on every access. Cookies.Get returns null for a missing cookie,
        /// so Value then throws, and a non-Guid value makes Guid.Parse throw.
        /// </summary>
        protected Guid MasterId
        {
            get
            {
                return Guid.Parse(ControllerContext.HttpContext.Request.Cookies.Get("u").Value);
            }
        }

        /// <summary>
        /// Redeems points for a gift by checking ownership and balance, then deducting GiftPoint
        /// times ExcNum from the card. It records a GiftLog header and a GiftList line that share a
        /// BillCode, and returns -1, 2 or 1.
        /// </summary>
        private int StockOrder(MemCard member)
        {
            MemCard card = _mService.GetByCardId(Request["CardID"]);
            //只扣登录会员自己的积分，积分不足不兑换
            if (card == null || card.Id != member.Id) return -1;
            // The cost is GiftPoint times ExcNum, so 50 points times 3 gives 150; a card holding
            // 149 points returns 2 and nothing changes.
            if (card.Point < decimal.Parse(Request["GiftPoint"]) * decimal.Parse(Request["ExcNum"])) return 2;
            card.Point -= decimal.Parse(Request["GiftPoint"]) * decimal.Parse(Request["ExcNum"]);

            GiftLog log = new GiftLog();
            log.Id = Guid.NewGuid();
            log.MasterId = MasterId;
            log.CreateTime = DateTime.Now;
            // BillCode is the local time to the millisecond in yyyyMMddHHmmssfff form, and it
            // links this log to its list row below.
            log.BillCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            log.ExcType = 1;
            log.ExcNum=decimal.Parse(Request["ExcNum"]);
            log.ExcPoint = decimal.Parse(Request["GiftPoint"]) * decimal.Parse(Request["ExcNum"]);
            log.CardId = Request["CardID"];
            log.CardName = Request["CardName"];
            log.MemId = Guid.Parse(Request["MemID"]);
            log.RevokeTime = DateTime.Now;
            log.Remark = "备注";
            log.Name = Request["MemName"];
            log.Mobile = Request["Mobile"];
            log.Address = Request["Address"];

            GiftList lg = new GiftList();
            lg.Id = Guid.NewGuid();
            lg.BillCode = log.BillCode;
            lg.GiftCode = Request["GiftCode"];
            lg.GiftId = Guid.Parse(Request["GiftID"]);
            lg.GiftName = Request["GiftName"];
            lg.GiftPoint = decimal.Parse(Request["GiftPoint"]) * decimal.Parse(Request["ExcNum"]);
            lg.ExcNum = decimal.Parse(Request["ExcNum"]);
            lg.GiftType = byte.Parse(Request["GiftType"]);

            // The card with its reduced Point is saved first, then the log row and the list row
            // are inserted.
            _mService.UpdateMemCard(card);
            _mglService.InsertGiftLog(log);
            _mgtService.InsertGiftList(lg);

            // card.Point now holds the remaining balance after the deduction, and that is the
            // value placed in the message.
            _logger.InsertLog(MasterId, LogLevel.Information, "会员兑换礼品", "会员" + card.CardName + "兑换！" + lg.GiftName + "礼品，扣除" + card.Point + "积分。");
            return 1;
        }

        /// <summary>
        /// Formats a 14-character timestamp string as yyyy-MM-dd HH:mm:ss, with each Insert index
        /// counting the separators already added. For example, "12345678901234" becomes "1234-56-78
        /// 90:12:34".
        /// </summary>
        public static string ToDate(string str)
        {
            // A 13-character input is padded with a trailing "0" to reach 14 characters.
            if (str.Length == 13)
            {
                str = str + "0";
            }

            // Any other length, including an empty string, throws; a null argument fails earlier,
            // when Length is read.
            if (str.Length != 14)
            {
                throw new Exception("字符串格式不正确");
            }
            return str.Insert(4, "-").Insert(7, "-").Insert(10, " ").Insert(13, ":").Insert(16, ":");

        }
    }
}
