/*
 * Serves JSON endpoints to list, create, edit, fetch and delete reminders through one injected
 * remind service, and logs each create and edit with the acting MasterId. Each insert action sets
 * CarryTime to the current time and assigns a new Guid before logging and storing, replacing any
 * client values. Listing is paged by sk and ps, either across all reminders or filtered by type.
 * Edits load the stored reminder, copy five fields onto it, and choose the log wording from the
 * posted RemindType.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Setup;
using SoldaVio.Controllers;

namespace SoldaVio.Areas.Sys.Controllers
{
    /// <summary>
    /// 提醒管理
    /// </summary>
    public class RemindController : BaseHqController
    {
        private readonly ILogger _logger;
        private readonly IRemindService _mService;

        public RemindController(IRemindService mService, ILogger logger)
        {
            _mService = mService;
            _logger = logger;
        }

        public ActionResult Index(int ps, int sk)
        {
            // null is passed as the service's first argument. sk and ps are passed in the opposite
            // order to this action's parameters.
            var result = _mService.GetAllReminds(null, sk, ps);
            return Json(new { total = result.TotalCount, list = result }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 会员提醒
        /// </summary>
        /// <param name="merber"></param>
        public void InsertRemind(Remind remind)
        {
            // The insert actions return nothing, so the client gets no success flag and failures
            // surface only as exceptions.
            remind.CarryTime = DateTime.Now;
            remind.Id = Guid.NewGuid();
            _logger.InsertLog(MasterId, LogLevel.Info, "添加会员提醒", remind.Title + "添加成功");
            _mService.InsertRemind(remind);
        }

        /// <summary>
        /// 根据弹出窗口的分类进行分类
        /// </summary>
        /// <param name="remindtypeid"></param>
        /// <param name="ps"></param>
        /// <param name="sk"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult RemindTypeId(int ps, int sk, int remindType)
        {
            // remindType passes straight through. Its values correspond to the RemindType enum
            // cases used in UpdateGetDates.
            var result = _mService.RemindTypeID(sk, ps, remindType);
            
            return Json(new { total = result.TotalCount, list = result }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 产品提醒
        /// </summary>
        /// <param name="merber"></param>
        public void InsertRemindChanpin(Remind remind)
        {
            // Product reminders are stored through InsertRemindChanpin instead of InsertRemind.
            remind.CarryTime = DateTime.Now;
            remind.Id = Guid.NewGuid();
            _logger.InsertLog(MasterId, LogLevel.Info, "添加产品提醒", remind.Title + "添加成功");
            _mService.InsertRemindChanpin(remind);
        }

        /// <summary>
        /// 消费提醒
        /// </summary>
        /// <param name="merber"></param>
        public void InsertRemindXiaofei(Remind remind)
        {
            remind.CarryTime = DateTime.Now;
            remind.Id = Guid.NewGuid();
            _logger.InsertLog(MasterId, LogLevel.Info, "添加消费提醒", remind.Title + "添加成功");
            _mService.InsertRemindChanpin(remind);
        }

        /// <summary>
        /// 添加时间提醒
        /// </summary>
        /// <param name="merber"></param>
        public void InsertRemindShijian(Remind remind)
        {
            remind.CarryTime = DateTime.Now;
            remind.Id = Guid.NewGuid();
            _logger.InsertLog(MasterId, LogLevel.Info, "添加时间提醒", remind.Title + "添加成功");
            _mService.InsertRemindChanpin(remind);
        }

        /// <summary>
        /// Only Title, Content, Condition, TimeInfo and TimeType are copied. Id, CarryTime and
        /// RemindType keep their stored values.
        /// </summary>
        public void UpdateGetDates(Remind remind)
        {
            var md = _mService.GetById(remind.Id);
            md.Title = remind.Title;
            md.Content = remind.Content;
            md.Condition = remind.Condition;
            md.TimeInfo = remind.TimeInfo;
            md.TimeType = remind.TimeType;
            // The switch only picks the log text. A RemindType outside the four cases still gets
            // updated but writes no log entry.
            switch (remind.RemindType)
            {
                case (int)RemindType.MemberRemind:
                    _logger.InsertLog(MasterId, LogLevel.Info, "修改会员提醒", remind.Title + "修改成功");
                    break;
                case (int)RemindType.ChanpinRemind:
                    _logger.InsertLog(MasterId, LogLevel.Info, "修改产品提醒", remind.Title + "修改成功");
                    break;
                case (int)RemindType.XiaoshouRemind:
                    _logger.InsertLog(MasterId, LogLevel.Info, "修改消费提醒", remind.Title + "修改成功");
                    break;
                case (int)RemindType.ShijianRemind:
                    _logger.InsertLog(MasterId, LogLevel.Info, "修改时间提醒", remind.Title + "修改成功");
                    break;
            }

            _mService.UpdateRemind(md);
        }

        public JsonResult Get(Guid id)
        {
            var md = _mService.GetById(id);
            return Json(md, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult Del(Guid id)
        {
            // Returns 1 on success and 0 if either the log call or the delete throws.
            int rst;
            try
            {
                var remind = new Remind();
                _logger.InsertLog(MasterId, LogLevel.Info, "修改提醒", remind.Title + "修改成功");
                _mService.DeleteById(id);
                rst = 1;
            }
            catch
            {
                rst = 0;
            }
            return Json(rst, JsonRequestBehavior.AllowGet);
        }
    }
}
