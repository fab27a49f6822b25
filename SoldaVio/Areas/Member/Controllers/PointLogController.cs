/*
 * Adjusts and records member card point balances and serves the point log as JSON. Save runs once
 * per submitted card id. For each card it may change the card's level, then adds to, subtracts
 * from or clears the balance according to blc, writes a PointLog, updates the card and writes an
 * operator log. Text messages go out only when the system-wide SMS switch and the matching
 * per-event switch are both 1. Index, Del and Get read or delete individual log rows through the
 * point log service.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Setup;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SoldaVio.Areas.Member.Controllers
{
    public class PointLogController : BaseHqController
    {
        private readonly IPointLogService _pService;
        private readonly IMemCardService _mService;
        private readonly ILogger _logger;
        private readonly IMasterService _mrService;
        private readonly IMemLevelService _mlService;
        private readonly ISysArgumentsService _sysService;
        public PointLogController(IMemLevelService mlService, IMasterService mrService, ILogger logger, IPointLogService pService, IMemCardService mService, ISysArgumentsService sysService)
        {
            _sysService = sysService;
            this._pService = pService;
            this._mrService = mrService;
            _mlService = mlService;
            _logger = logger;
            _mService = mService;
        }

        public JsonResult Index()
        {
            // Calls the service with null, 0 and 100 and returns its TotalCount together with the
            // rows.
            var list = _pService.GetAllPointLogs(null, 0, 100);
            return Json(new { total = list.TotalCount, data = list }, JsonRequestBehavior.AllowGet);
        }
        [HttpPostAttribute]
        public JsonResult Save(int ChangePoint, string ChangeInfo, string RevokeRemark, Guid[] MemberLevelList, Guid[] ids, int blc)
        {
            // Falls back to a new SysArguments when none is stored, so the switch checks below
            // still run.
            var sysArguments = _sysService.GetTopOne() ?? new SysArguments();
            // The operator is found from the Guid in the "u" cookie, and its shop, name and id are
            // stamped on every log row.
            var m = _mrService.GetById(Guid.Parse(Request.Cookies["u"].Value));
            MemCard model = null;
            string msg = "";
            for (int j = 0; j < ids.Count(); j++)
            {
                var id = ids[j];

                model = _mService.GetById(id);
                // MemberLevelList is read by the same index as ids, so when it is supplied it
                // needs at least as many entries as ids. An entry of Guid.Empty leaves that card's
                // level unchanged.
                if (MemberLevelList != null && MemberLevelList[j] != Guid.Empty)
                {
                    model.Level = MemberLevelList[j];
                    if (sysArguments.IsSmsMemRelegation == 1 && sysArguments.IsSystemSms == 1)
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        var mLevel = _mlService.GetById(model.Level);
                        dict.Add(model.Mobile, model.CardName + "等级变动，您的新等级为" + mLevel.LevelName + "。");
                        SmsUtil.SendSms(out msg, SmsType.Event, dict);
                    }
                }

                var p = new PointLog();
                p.MemId = id;
                p.CardId = model.CardId;
                p.CardName = model.CardName;
                p.StartPoint = model.Point;
                p.RevokeRemark = RevokeRemark;
                p.ChangePoint = ChangePoint;
                p.PointType = 1;
                p.ChangeInfo = ChangeInfo;
                p.CreateTime = DateTime.Now;
                p.RevokeTime = DateTime.Now;
                p.CompId = Guid.NewGuid();
                p.ShopId = m.ShopId;//操作员所在店铺
                p.MasterName = m.MasterName;
                p.MasterId = m.Id;

                p.Id = Guid.NewGuid();
                // A clear (blc 3) has its own message further down, so only changes of other kinds
                // get the change-points message here.
                if (blc != 3)
                {
                    if (sysArguments.IsSmsMemChangePoints == 1 && sysArguments.IsSystemSms == 1)
                    {
                        // The balance is computed ahead of the update so the message can show it.
                        // For example, Point 50 and ChangePoint 20 give 70 when blc is 1 and 30
                        // when blc is 2.
                        var remainPoint = blc == 1 ? model.Point + ChangePoint
                            : blc == 2 ? model.Point - ChangePoint
                            : model.Point;
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add(model.Mobile, model.CardName + "您的积分变动，变动值：" + ChangePoint + ",剩余积分：" + remainPoint + "。");
                        SmsUtil.SendSms(out msg, SmsType.Event, dict);
                    }
                }

                // StartPoint already holds the balance from before the change, and EndPoint is set
                // from the same arithmetic as the message.
                if (blc == 1)
                {
                    p.EndPoint = ChangePoint + model.Point;
                    model.Point += ChangePoint;
                }
                else if (blc == 2)
                {
                    p.EndPoint = model.Point - ChangePoint;
                    model.Point -= ChangePoint;
                }
                else if (blc == 3)
                {
                    // When clearing, the logged ChangePoint is overwritten with the whole prior
                    // balance, whatever value was submitted.
                    p.ChangePoint = model.Point;
                    model.Point = 0;
                    if (sysArguments.IsSmsMemPointsClear == 1 && sysArguments.IsSystemSms == 1)
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add(model.Mobile, model.CardName + "您的积分变动，积分清零。");
                        SmsUtil.SendSms(out msg, SmsType.Event, dict);
                    }
                }

                // The log row and the card update are written separately for each card, in this
                // order.
                _pService.InsertPointLog(p);
                _mService.UpdateMemCard(model);
                _logger.InsertLog(MasterId, LogLevel.值班, "会员充值积分成功", "会员" + model.CardName + "变动积分：" + ChangePoint);
            }

            // Only the last card processed and the last SMS result are returned, because model and
            // msg are overwritten on each pass.
            return Json(new { memCard = model, msgs = msg }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult Del(System.Guid id)
        {
            // The client gets 1 on success, and 0 if the delete throws any exception.
            try
            {
                _pService.DeleteById(id);
                return Json(1, JsonRequestBehavior.AllowGet);
            }
            catch
            {
                return Json(0, JsonRequestBehavior.AllowGet);
            }

        }
        public JsonResult Get(System.Guid id)
        {
            // Returns the single log row for the id, serialized as JSON and allowed over GET.
            return Json(_pService.GetById(id), JsonRequestBehavior.AllowGet);
        }

    }
}
