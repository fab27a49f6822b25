/*
 * Serves JSON endpoints to list, create, edit, delete and fetch shops through one injected shop
 * service. Index calls the service with fixed arguments instead of client paging values. Save and
 * upShop both insert when the posted Id is the empty Guid and otherwise copy selected fields onto
 * the stored shop. Save copies contact fields and logs with the acting MasterId, while upShop also
 * copies the receipt print settings and writes no log. Del reports 1 or 0 depending on whether the
 * delete threw.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;

namespace SoldaVio.Areas.Sys.Controllers
{
    public class ShopsController : BaseHqController
    {
        private readonly IShopService _mService;
        private readonly ILogger _logger;
        public ShopsController(ILogger logger, IShopService mService)
        {
            _mService = mService;
            _logger = logger;
        }

        /// <summary>
        /// 分店列表
        /// </summary>
        /// <returns></returns>
        public JsonResult Index()
        {
            // The arguments are fixed at null, 0 and 100, so this action takes no paging input
            // from the client.
            var result = _mService.GetAllShops(null, 0, 100);
            return Json(new { total = result.TotalCount, list = result }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        /// <summary>
        /// 添加和修改
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public JsonResult Save(Shop shop)
        {
            #region 新增
            // The server assigns the Id. The shop is inserted before the log entry is written, so
            // an insert that throws leaves no log.
            if (shop.Id == Guid.Empty)
            {
                shop.Id = Guid.NewGuid();
                _mService.InsertShop(shop);
                _logger.InsertLog(MasterId, LogLevel.Info, "添加分店", "分店" + shop.ShopName + "添加成功！");
            }
            #endregion
            #region 修改
            else
            {
                // Only name, contact person, mobile, address and remark are copied. Print settings
                // keep their stored values; upShop is the action that changes them.
                var model = _mService.GetById(shop.Id);
                model.ShopName = shop.ShopName;
                model.LinkMan = shop.LinkMan;
                model.LinkMobile = shop.LinkMobile;
                model.Address = shop.Address;
                model.Remark = shop.Remark;
                _mService.UpdateShop(model);
                // Logs model.ShopName, which equals the posted name after the copy.
                _logger.InsertLog(MasterId, LogLevel.Info, "修改分店", "分店" + model.ShopName + "修改成功！");
            }
            #endregion
            return Json("1", JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// 添加和修改----小票修改
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public JsonResult upShop(Shop shop)
        {
            #region 新增
            // Same insert-or-update choice as Save, but with no log entry. On insert, the whole
            // posted shop is stored, print fields included.
            if (shop.Id == Guid.Empty)
            {
                shop.Id = Guid.NewGuid();
                _mService.InsertShop(shop);
            }
            #endregion
            #region 修改
            else
            {
                var model = _mService.GetById(shop.Id);
                model.ShopName = shop.ShopName;
                model.LinkMan = shop.LinkMan;
                model.LinkMobile = shop.LinkMobile;
                model.Address = shop.Address;
                model.Remark = shop.Remark;
                // These three print fields are what set this update apart from Save.
                model.PrintTitle = shop.PrintTitle;
                model.PrintFootnote = shop.PrintFootnote;
                model.IsPrint = shop.IsPrint;
                _mService.UpdateShop(model);
            }
            #endregion
            return Json("1", JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult Del(Guid id)
        {
            // Exceptions from the delete are caught and reported as 0, so the caller gets no error
            // detail; 1 means success.
            int rst;
            try
            {
                _mService.DeleteById(id);
                rst = 1;
            }
            catch
            {
                rst = 0;
            }
            return Json(rst, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public JsonResult Get(Guid id)
        {
            var shop = _mService.GetById(id);
            return Json(shop, JsonRequestBehavior.AllowGet);
        }
    }
}
