/*
 * Serves member level records as JSON for listing, lookup, add, edit and delete, passing every
 * read and write through the injected level service. Save and Del write a log entry after the
 * write succeeds. That entry is tagged with MasterId, which the base controller reads from a
 * request cookie, so those two actions need that cookie to be present.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Logging;
using SoldaVio.Controllers;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace SoldaVio.Areas.Member.Controllers
{
    public class MemberLevelController : BaseHqController
    {
        #region 构造函数

        private readonly IMemLevelService _mService;
        private readonly ILogger _logger;
        public MemberLevelController(IMemLevelService mService, ILogger logger)
        {
            _mService = mService;
            _logger = logger;
        }
        #endregion

        /// <summary>
        /// Wraps the level list returned by the service, together with its count, in an object with
        /// total and data fields.
        /// </summary>
        public JsonResult Index(int ps, int sk)
        {
            var list = _mService.GetAllMemLevels();
            return Json(new { total = list.Count, data = list }, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Writes a flat JSON object that maps each level Id to its LevelName; for two levels the
        /// output is {"id1":"Gold","id2":"Silver"}.
        /// </summary>
        public void Jsons()
        {

            Response.ContentType = "application/json";
            var model = _mService.GetAllMemLevels(null, 0, 100);
            StringBuilder res = new StringBuilder();


            // An empty list must return early, because the trailing-comma trim below would
            // otherwise call Substring with length -1 and throw.
            if (model.Count == 0)
            {
                Response.Write("{}");
                return;
            }

            for (int i = 0; i < model.Count; i++)
            {
                // Names are escaped with JavaScriptStringEncode so that quotes or backslashes in
                // them cannot break the JSON string; each pair ends with a comma.
                res.Append("\"" + model[i].Id + "\":\"" + HttpUtility.JavaScriptStringEncode(model[i].LevelName) + "\",");
            }
            // Drops the last comma before adding the closing brace.
            string str = "{" + res.ToString().Substring(0, res.ToString().Length - 1) + "}";
            Response.Write(str);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public JsonResult Save(MemLevel memLevel)
        {
            // An empty Id marks a new level, which gets a fresh Guid before it is inserted; any
            // other Id is treated as an edit of the stored record.
            if (memLevel.Id == System.Guid.Empty)
            {
                //添加
                memLevel.Id = System.Guid.NewGuid();
                _mService.InsertMemLevel(memLevel);
                _logger.InsertLog(MasterId,LogLevel.值班,"会员等级添加成功",memLevel.LevelName+"添加成功");
            }
            else
            {
                //修改
                var model = _mService.GetById(memLevel.Id);
                // Only these fields are copied onto the stored record, so any other field on it
                // keeps its saved value rather than the posted one.
                model.LevelName = memLevel.LevelName;
                model.BuyPercent = memLevel.BuyPercent;
                model.MoneyPercent = memLevel.MoneyPercent;
                model.UpLevelDown = memLevel.UpLevelDown;
                model.UpLevelNum = memLevel.UpLevelNum;
                model.UpLevelType = memLevel.UpLevelType;
                model.Remark = memLevel.Remark;
                model.DiscountPercent = memLevel.DiscountPercent;
                _mService.UpdateMemLevel(model);
                _logger.InsertLog(MasterId, LogLevel.值班, "会员等级修改成功", model.LevelName+"修改成功");
            }
            // Success is reported as the string "1", while Del reports the number 1.
            return Json("1", JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult Del(System.Guid id)
        {
            // Any exception from the delete or the log write is caught and reported as 0; the log
            // entry is written only after the delete returns.
            try
            {
                _mService.DeleteById(id);
                _logger.InsertLog(MasterId, LogLevel.值班, "会员等级删除成功", id + "会员等级删除成功");
                return Json(1, JsonRequestBehavior.AllowGet);
            }
            catch
            {
                return Json(0, JsonRequestBehavior.AllowGet);
            }

        }

        /// <summary>
        /// 根据id获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult Get(System.Guid id)
        {
            // Serializes the entity from the service as it is.
            return Json(_mService.GetById(id), JsonRequestBehavior.AllowGet);
        }

    }
}
