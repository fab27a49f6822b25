/*
 * Serves JSON endpoints for administrator accounts and roles through injected master, shop and
 * role services, and logs master saves and password changes. Lists come back as a total plus the
 * page items. Save and SaveRole choose insert or update by whether the posted Id is the empty
 * Guid. Updates load the stored entity and copy selected fields onto it, leaving the rest as
 * stored. Output writes the requested page of masters to an .xls file under ~/uploads with NPOI
 * and streams it back. Outint reads an .xlsx file from that directory into a table and then
 * deletes it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Common;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;
using BrisaTecUtil;
using BrisaTec.Core;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace SoldaVio.Areas.Sys.Controllers
{
    /// <summary>
    /// MasterId comes from the base controller. It identifies the acting administrator for log
    /// entries and for GetCurrent.
    /// </summary>
    public class MasterController : BaseHqController
    {
        private readonly ILogger _logger;
        private readonly IMasterService _mService;
        private readonly IShopService _sService;
        private readonly IMasterRoleService _mrService;
        public MasterController(IMasterService mService, IShopService sService, IMasterRoleService mrService, ILogger logger)
        {
            _mService = mService;
            _sService = sService;
            _mrService = mrService;
            _logger = logger;
        }

        /// <summary>
        /// sk and ps pass straight to the service. The response carries TotalCount next to the
        /// items, so the client gets both the count and the page in one call.
        /// </summary>
        public ActionResult Index(int sk, int ps)
        {
            var result = _mService.GetAllMasters(sk, ps);
            return Json(new { total = result.TotalCount, list = result }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns all roles in the same total-and-list shape as Index.
        /// </summary>
        public ActionResult RoleIndex()
        {
            var result = _mrService.GetAllMasterRoles();
            return Json(new { total = result.TotalCount, list = result }, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        ///     匹配date值转换为json值
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private static string ConvertDateStringToJsonDate(System.Text.RegularExpressions.Match m)
        {
            //以上海时间为主，和欧洲差8个时区
            var date = DateTime.Parse(m.Groups[0].Value);
            //协调世界时（UTC）
            date = date.ToUniversalTime();
            // DateTime subtraction ignores Kind, so this gives the distance in milliseconds from
            // the start of 1970 to the UTC-converted instant. The count may have a fractional
            // part.
            var span = date - DateTime.Parse("1970-01-01");
            // The +0800 suffix is a fixed literal, while the millisecond count is UTC-based.
            return string.Format("\\/Date({0}+0800)\\/", span.TotalMilliseconds);
        }

        #region 自定义

        public ActionResult GetAllRoleId()
        {
            // The result of the super-master check is serialized to JSON unchanged.
            var mIsSuper = _mService.CheckSuperMaster();
            
            return Json(mIsSuper, JsonRequestBehavior.AllowGet);
        }

        #endregion

        /// <summary>
        /// 保存（修改、增加）
        /// </summary>
        /// <param name="good"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult Save(Master good)
        {
            #region 增加
            // An empty Guid marks a new master. The server assigns Id and CreateTime, replacing
            // anything the client posted for them.
            if (good.Id == Guid.Empty)
            {
                // Accounts must be unique on insert. A match returns an object with type 0 and a
                // message, while success returns the string "1", so callers must handle both
                // response shapes.
                Master md = _mService.GetByAccount(good.MasterAccount);
                if (md != null)
                {
                    return Json(new { type = 0, msg = "账号被使用！" }, JsonRequestBehavior.AllowGet);
                }
                good.CreateTime = DateTime.Now;
                good.Id = Guid.NewGuid();
                // The log entry is written before InsertMaster runs.
                _logger.InsertLog(MasterId, LogLevel.Info, "添加管理员信息", "管理员:" + good.MasterName + "添加成功");
                _mService.InsertMaster(good);
            }
            #endregion
            #region 修改
            else
            {
                // Only the listed fields are copied onto the stored master. Password, AuthStr and
                // CreateTime keep their stored values, so an edit form that omits them cannot
                // clear them.
                var model = _mService.GetById(good.Id);
                model.MasterAccount = good.MasterAccount;
                model.MasterName = good.MasterName;
                model.Phone = good.Phone;
                model.Mobile = good.Mobile;
                model.Address = good.Address;
                model.State = good.State;
                model.Remark = good.Remark;
                model.ShopId = good.ShopId;
                model.RoleName = good.RoleName;
                model.RoleId = good.RoleId;
                _logger.InsertLog(MasterId, LogLevel.Info, "修改管理员信息", "管理员:" + good.MasterName + "修改成功");
                _mService.UpdateMaster(model);
            }

            #endregion
            return Json("1", JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Changes the password only when the "u" cookie equals the session value under
        /// ViewCommon.UserKey, and then only for the user that cookie names. Otherwise it returns
        /// "0". From the posted master, only Password and MasterName (for the log) are read.
        /// </summary>
        public JsonResult Savepwd(Master good)
        {
            if (Request.Cookies["u"] == null || Request.Cookies["u"].Value != Session[ViewCommon.UserKey] as string)
            {
                return Json("0", JsonRequestBehavior.AllowGet);
            }
            else
            {
                // Guid.Parse throws if the cookie value is not a Guid. The check above only
                // ensures the cookie matches the session.
                var userId = Guid.Parse(Request.Cookies["u"].Value);
                var model = _mService.GetById(userId);
                model.Password = good.Password;
                _logger.InsertLog(MasterId, LogLevel.Info, "修改管理员密码", "管理员密码:" + good.MasterName + "修改成功");
                _mService.UpdateMaster(model);
                return Json("1", JsonRequestBehavior.AllowGet);
            }

        }

        /// <summary>
        /// 保存权限
        /// </summary>
        /// <param name="good"></param>
        /// <returns></returns>
        public JsonResult SaveRole(MasterRole good)
        {
            #region 增加

            // Uses the same empty-Guid rule as Save, but has no duplicate check and no logging.
            // Updates change only RoleName and Remark.
            if (good.Id == Guid.Empty)
            {
                good.Id = Guid.NewGuid();
                _mrService.InsertMasterRole(good);
                return Json("1", JsonRequestBehavior.AllowGet);
            }

            #endregion
            #region 修改
            var model = _mrService.GetById(good.Id);
            model.RoleName = good.RoleName;
            model.Remark = good.Remark;
            _mrService.UpdateMasterRole(model);
            #endregion
            return Json("1", JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        /// <summary>
        /// 获取管理员账户信息，登录店铺信息，登录权限信息
        /// </summary>
        /// <param name="id">管理员出</param>
        /// <returns></returns>
        public JsonResult GetCurrent()
        {
            // Loads the current master, then its shop by ShopId and its role by RoleName. role is
            // null when no returned role has exactly that name.
            Master md = _mService.GetById(MasterId);
            Shop sd = _sService.GetById(md.ShopId);
			// The service is queried by name and the result is re-filtered for exact equality, so
			// only an exact name match is returned.
			MasterRole mr = _mrService.GetAllMasterRoles(md.RoleName).FirstOrDefault(r => r.RoleName == md.RoleName);
            return Json(new { master = md, shop = sd, role = mr }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult Del(Guid id)
        {
            // Any exception from the delete is caught and reported as 0; success returns 1, with
            // no error detail sent back.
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

        [HttpPost]
        public JsonResult DelRole(Guid id)
        {
            // Same 1-or-0 result convention as Del.
            int rst;
            try
            {
                _mrService.DeleteById(id);
                rst = 1;
            }
            catch
            {
                rst = 0;
            }
            return Json(rst, JsonRequestBehavior.AllowGet);
        }

        public JsonResult Get(Guid id)
        {
            var md = _mService.GetById(id);
            return Json(md, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetRole(Guid id)
        {
            var md = _mrService.GetById(id);
            return Json(md, JsonRequestBehavior.AllowGet);

        }

        [HttpPost]
        public JsonResult UpdateAdmin(Guid id, string menu)
        {
            var model = _mService.GetById(id);
            // Builds the JSON by string concatenation, inserting menu verbatim, so it must already
            // be valid JSON. For example, [1,2] gives {"mn":[1,2]}. The master is reloaded so the
            // response shows what was stored.
            model.AuthStr = "{\"mn\":" + menu + "}";
            _mService.UpdateMaster(model);
            return Json(_mService.GetById(id), JsonRequestBehavior.AllowGet);
        }

        public FileResult Output(int ps, int sk)
        {
            // Exports only the requested page, not every master. The three column titles match the
            // three cells SaveFile writes per row.
            var result = _mService.GetAllMasters(sk, ps);
            var fileDirectory = Server.MapPath("~/uploads");
            string fileName = this.SaveFile(fileDirectory, result, new string[] { "姓名", "账号", "手机" });
            // For IE, the file is opened as a read stream and the header filename is URL-encoded
            // in UTF-8. Other browsers get a path-based file result. The stream result disposes
            // the stream once the response is written.
            if (Request.Browser.Browser == "IE")
            {
                System.IO.FileStream fs1 = new System.IO.FileStream(Path.Combine(fileDirectory, fileName), System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.Text.Encoding enc = System.Text.Encoding.UTF8;
                Response.Charset = enc.WebName;
                Response.HeaderEncoding = enc;
                Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\"", Request.Browser.Browser == "IE" ? HttpUtility.UrlEncode("MasterList.xls", enc) : "MasterList.xls"));
                return File(fs1, "application/ms-excel", "MasterList");
            }
            else
            {
                return File(Path.Combine(fileDirectory, fileName), "application/ms-excel", "MasterList");
            }

        }

        private string SaveFile(string dir, IPagedList<Master> list, string[] columns = null)
        {
            // The file and sheet name are the current local time's default string with spaces,
            // dashes, colons and slashes removed, so the format follows server culture. Two
            // exports in the same second share a name, and FileMode.Create makes the later one
            // overwrite the earlier.
            string saveFileName = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            //创建工作簿
            IWorkbook _workbook = new HSSFWorkbook();
            //创建工作表
            ISheet _sheet = _workbook.CreateSheet(saveFileName);
            //建立表格标题行
            IRow titleRow = _sheet.CreateRow(0);
            if (columns == null)
            {
                for (var i = 0; i < list.Count; i++, i++)
                {
                    var row = _sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].MasterName);
                    row.CreateCell(1).SetCellValue(list[i].MasterAccount);
                    row.CreateCell(2).SetCellValue(list[i].Mobile);
                }
            }
            else
            {
                for (var j = 0; j < columns.Length; j++)
                {
                    titleRow.CreateCell(j).SetCellValue(columns[j]);
                }
                if (list != null)
                {
                    // Row 0 holds the titles, so sheet row i takes list item i-1. With 2 masters,
                    // rows 1 and 2 get items 0 and 1.
                    var length = list.Count + 1;
                    for (var i = 1; i < length; i++)
                    {
                        var length1 = i - 1;
                        var row = _sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[length1].MasterName);
                        row.CreateCell(1).SetCellValue(list[length1].MasterAccount);
                        row.CreateCell(2).SetCellValue(list[length1].Mobile);
                    }
                }
            }

            //写入到客户端 
            FileStream file = new FileStream(Path.Combine(dir, saveFileName + ".xls"), FileMode.Create);
            // The returned name is relative to dir; Output combines it back into a full path.
            _workbook.Write(file);
            file.Close();
            return saveFileName + ".xls";
        }

        public void Outint(string fullpath)
        {
            //只读取、删除上传目录里的文件
            fullpath = Path.Combine(Server.MapPath("~/uploads"), Path.GetFileName(fullpath));
            FileStream fs = System.IO.File.Open(fullpath, FileMode.Open, FileAccess.Read);
            XSSFWorkbook workbook = new XSSFWorkbook(fs);
            ISheet sheet = workbook.GetSheetAt(0);//获取第一个工作薄  
            System.Data.DataTable dt = new System.Data.DataTable();
            //第一行为标题  
            IRow headerRow = sheet.GetRow(0);
            // LastCellNum is one past the last cell index, so it works as an exclusive loop bound.
            int cellCount = headerRow.LastCellNum;
            //获取标题  
            for (int j = headerRow.FirstCellNum; j < cellCount; j++)
            {
                DataColumn column = new DataColumn(headerRow.GetCell(j).StringCellValue);
                dt.Columns.Add(column);
            }
            //获取数据  
            int rowCount = sheet.LastRowNum;
            for (int i = (sheet.FirstRowNum + 1); i < sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                DataRow dataRow = dt.NewRow();
                for (int j = row.FirstCellNum; j < cellCount; j++)
                {
                    // Missing cells are skipped and stay DBNull in the row. Present cells are
                    // stored as their ToString text.
                    if (row.GetCell(j) != null)
                        dataRow[j] = row.GetCell(j).ToString();
                }
                dt.Rows.Add(dataRow);
            }
            fs.Close();
            // The stream is closed first, because an open handle would block the delete.
            System.IO.File.Delete(fullpath);
        }
    }
}
