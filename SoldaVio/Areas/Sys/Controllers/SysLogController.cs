/*
 * Returns one page of log entries as JSON in the { Total, Rows } shape used by the other list
 * actions. The response is serialised with Json.NET, set to ignore reference loops, and written as
 * raw content instead of through MVC's Json helper.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Sys;
using Common.Utility;
using Newtonsoft.Json;
using System.Web;
using System.Web.Mvc;
using SoldaVio.Controllers;

namespace SoldaVio.Areas.Sys.Controllers
{
    public class SysLogController : BaseHqController
    {
        #region 属性注入

        private readonly ILogger _logger;
        private readonly IMasterService _msService;
        public SysLogController(ILogger logger, IMasterService msService)
        {
            _logger = logger;
            _msService = msService;

        }

        #endregion

        #region 页面路由

        /// <summary>
        /// 数据列表
        /// </summary>
        [HttpPost]
        public ActionResult PageList(int ps, int sk)
        {
            // The four nulls leave every filter unset. Note the order: sk goes before ps here,
            // although the action declares them as (ps, sk).
            var model = _logger.GetAllLogs(null, null, null, null, sk, ps);
            var jsonSerializerSettings = new JsonSerializerSettings();
            // With Ignore, a property that leads back to an object already being written is
            // skipped instead of throwing a JsonSerializationException.
            jsonSerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;

            string json = JsonConvert.SerializeObject(new { Total = model.TotalCount, Rows = model }, Formatting.None, jsonSerializerSettings);
            // Returning Content with an application/json type sends the Json.NET output as-is.
            return Content(json, "application/json");
        }
        #endregion
    }
}
