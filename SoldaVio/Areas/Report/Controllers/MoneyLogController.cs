/*
 * Serves member top-up records as JSON for paged grids and turns posted lists into .xls files. The
 * three query actions pass their parameters to the injected IMoneyLogService and wrap the paged
 * result as { total, rows }. Each export action maps the ~/uploads folder and hands its rows, plus
 * a header array, to a private writer. The writer builds an NPOI HSSFWorkbook (the legacy binary
 * .xls format), writes the headers in row 0 and item n in row n + 1, then saves the file under a
 * timestamp name. The export action returns that file name, not the file content. Apart from the
 * injected service and the uploads folder, no state is shared between requests.
 */
using BrisaTec.Services.Customers;
using SoldaVio.Controllers;
using System.Web.Mvc;
using System;
using BrisaTec.Core.Domain.Customers;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System.Collections.Generic;
using System.IO;
using BrisaTec.Core.Domain.Goods;

namespace SoldaVio.Areas.Report.Controllers
{
    public class MoneyLogController : BaseHqController
    {
        private readonly IMoneyLogService _myService;
        public MoneyLogController(IMoneyLogService mService)
        {
            _myService = mService;
        }

        //查询充值信息
        public ActionResult Index()
        {
            // The arguments are fixed at null, 0 and 100, so this action ignores the query string.
            // total comes from the paged list's TotalCount, while rows is the list itself.
            var data = _myService.GetAllMoneyLogs(null, 0, 100);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }



        //分页查询档案列表
        public JsonResult GetCurrent(int ps, int sk, bool orderdesc, string orderName, DateTime? mstart, DateTime? mend, string carid, string BillCode)
        {
            // The service takes sk before ps, the reverse of this action's parameter order.
            // Passing them in action order would swap the two paging values.
            var data = _myService.GetAllMoneyLogss(sk, ps, orderdesc, orderName, mstart, mend, carid, BillCode);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }

        //根据会员卡号查询充值信息
        public JsonResult MoneyGetCurrent(int ps, int sk, bool orderdesc, string orderName, DateTime? mstart, DateTime? mend)
        {
            // Only the paging, ordering and date-range values reach the service. No card number is
            // passed from this action.
            var data = _myService.MoneyGetCurrent(sk, ps, orderdesc, orderName, mstart, mend);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }

        //导出储值
        public string MoneyOutput(List<MoneyPx> point)
        {
            // Server.MapPath turns the app-relative folder into a physical path. The folder must
            // already exist, because FileStream with FileMode.Create creates the file but not the
            // directories above it.
            string dir = Server.MapPath("~/uploads");
            // Header order must match the cell indexes in SaveMoneyFile: card id goes in cell 0,
            // name in cell 1 and the total in cell 2.
            return SaveMoneyFile(dir, point, new[]
            {
                "会员卡号",
                "会员姓名",
                "充值总金额"
            });
        }
        /// <summary>
        /// Writes one sheet with the headers in row 0 and list item n in row n + 1, saves it in
        /// dir, and returns the bare file name with ".xls" appended.
        /// </summary>
        private string SaveMoneyFile(string dir, List<MoneyPx> list, string[] columns = null)
        {
            // The name is DateTime.Now.ToString() with spaces, dashes, colons and slashes removed,
            // so its digit layout follows the server's current culture. It resolves only to whole
            // seconds, so two exports in the same second get the same name, and FileMode.Create
            // makes the later one overwrite the earlier.
            var filename = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(filename);
            // Row 0 is created before the branch so the header loop below can fill it.
            var row1 = sheet.CreateRow(0);
            if (columns == null)
            {
                for (int j = 0; j < list.Count; j++, j++)
                {
                    IRow rowtemp = sheet.CreateRow(j);
                    rowtemp.CreateCell(0).SetCellValue(list[j].CardId);
                    rowtemp.CreateCell(1).SetCellValue(list[j].CardName);
                    // SumMoney is written through ToString, so Excel receives it as a text cell
                    // rather than a number.
                    rowtemp.CreateCell(2).SetCellValue(list[j].SumMoney.ToString());
                }
            }
            else
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    row1.CreateCell(i).SetCellValue(columns[i]);
                }
                // A null list still yields a file that contains only the header row.
                if (list != null)
                {
                    // With 3 items, count is 4, so j runs 1 to 3 and n runs 0 to 2: item 0 lands
                    // in row 1, just under the headers.
                    int count = list.Count + 1;
                    for (int j = 1; j < count; j++)
                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].CardId);
                        rowtemp.CreateCell(1).SetCellValue(list[n].CardName);
                        rowtemp.CreateCell(2).SetCellValue(list[n].SumMoney.ToString());
                    }
                }
            }
            // The file goes to dir under the timestamp name plus ".xls", replacing any file that
            // already has that name.
            FileStream file2 = new FileStream(Path.Combine(dir, filename + ".xls"), FileMode.Create);
            workbook.Write(file2);
            file2.Close();
            // Only the name is returned, so the caller must resolve it against the uploads folder
            // itself.
            return filename + ".xls";
        }

        //导出充值
        public string Output(System.Collections.Generic.List<MoneyLog> point)
        {
            string dir = Server.MapPath("~/uploads");
            // The seven headers map to cells 0 to 6 in SaveFile, in the same order.
            return SaveFile(dir, point, new[]
            {
                "单据号",
                "会员卡号",
                "会员名称",
                "充值金额",
                "变动类容",
                "充值时间",
                "操作员"
            });
        }
        /// <summary>
        /// Same layout as SaveMoneyFile, applied to MoneyLog fields.
        /// </summary>
        private string SaveFile(string dir, List<MoneyLog> list, string[] columns = null)
        {
            // Unlike the other writers, this name uses a fixed 17-digit pattern (year, month, day,
            // hour, minute, second, milliseconds). It does not depend on culture and only collides
            // within the same millisecond.
            var filename = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(filename);
            var row1 = sheet.CreateRow(0);
            if (columns == null)
            {
                for (int j = 0; j < list.Count; j++, j++)
                {
                    IRow rowtemp = sheet.CreateRow(j);
                    rowtemp.CreateCell(0).SetCellValue(list[j].BillCode);
                    rowtemp.CreateCell(1).SetCellValue(list[j].CardId);
                    rowtemp.CreateCell(2).SetCellValue(list[j].CardName);
                    rowtemp.CreateCell(3).SetCellValue(list[j].ChangeMoney.ToString());
                    rowtemp.CreateCell(4).SetCellValue(list[j].ChangeInfo);
                    rowtemp.CreateCell(5).SetCellValue(list[j].CreateTime.ToString());
                    rowtemp.CreateCell(6).SetCellValue(list[j].MasterName);
                }
            }
            else
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    row1.CreateCell(i).SetCellValue(columns[i]);
                }
                if (list != null)
                {
                    int count = list.Count + 1;
                    for (int j = 1; j < count; j++)                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].BillCode);
                        rowtemp.CreateCell(1).SetCellValue(list[n].CardId);
                        rowtemp.CreateCell(2).SetCellValue(list[n].CardName);
                        // The amount and the time are written as text, and CreateTime uses the
                        // current culture's date format.
                        rowtemp.CreateCell(3).SetCellValue(list[n].ChangeMoney.ToString());
                        rowtemp.CreateCell(4).SetCellValue(list[n].ChangeInfo);
                        rowtemp.CreateCell(5).SetCellValue(list[n].CreateTime.ToString());
                        rowtemp.CreateCell(6).SetCellValue(list[n].MasterName);
                    }
                }
            }
            FileStream file2 = new FileStream(Path.Combine(dir, filename + ".xls"), FileMode.Create);
            workbook.Write(file2);
            file2.Close();
            return filename + ".xls";
        }

        //导出退货
        public string OutputTuihuo(List<GoodsReturn> point)
        {
            string dir = Server.MapPath("~/uploads");
            // The eight headers map to cells 0 to 7 in SaveFiles, in the same order.
            return SaveFiles(dir, point, new[]
            {
                "会员姓名",
                "退货单号",
                "产品名称",
                "退货数量",
                "退货金额",
                "退货积分",
                "退货时间",
                "备注"
            });
        }
        /// <summary>
        /// Same layout as the other writers, applied to GoodsReturn fields.
        /// </summary>
        private string SaveFiles(string dir, List<GoodsReturn> list, string[] columns = null)
        {
            var filename = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(filename);
            var row1 = sheet.CreateRow(0);
            if (columns == null)
            {
                for (int j = 0; j < list.Count; j++, j++)
                {
                    IRow rowtemp = sheet.CreateRow(j);
                    rowtemp.CreateCell(0).SetCellValue(list[j].CardName);
                    rowtemp.CreateCell(1).SetCellValue(list[j].OrderCode);
                    rowtemp.CreateCell(2).SetCellValue(list[j].GoodsName);
                    rowtemp.CreateCell(3).SetCellValue(list[j].Count);
                    rowtemp.CreateCell(4).SetCellValue(list[j].Money.ToString());
                    rowtemp.CreateCell(5).SetCellValue(list[j].Point.ToString());
                    rowtemp.CreateCell(6).SetCellValue(list[j].CreateTime.ToString());
                    rowtemp.CreateCell(7).SetCellValue(list[j].Remark);
                }
            }
            else
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    row1.CreateCell(i).SetCellValue(columns[i]);
                }
                if (list != null)
                {
                    int count = list.Count + 1;
                    for (int j = 1; j < count; j++)                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].CardName);
                        rowtemp.CreateCell(1).SetCellValue(list[n].OrderCode);
                        rowtemp.CreateCell(2).SetCellValue(list[n].GoodsName);
                        // Count is passed without ToString, unlike Money and Point. It therefore
                        // goes through whichever SetCellValue overload matches its type, so this
                        // cell may not be text like its neighbours.
                        rowtemp.CreateCell(3).SetCellValue(list[n].Count);
                        rowtemp.CreateCell(4).SetCellValue(list[n].Money.ToString());
                        rowtemp.CreateCell(5).SetCellValue(list[n].Point.ToString());
                        rowtemp.CreateCell(6).SetCellValue(list[n].CreateTime.ToString());
                        rowtemp.CreateCell(7).SetCellValue(list[n].Remark);
                    }
                }
            }
            FileStream file2 = new FileStream(Path.Combine(dir, filename + ".xls"), FileMode.Create);
            workbook.Write(file2);
            file2.Close();
            return filename + ".xls";
        }

        //导出进货
        [HttpPost]
        public string OutputJinhuo()
        {
            //接收请求
            string body = Request.Form.GetValues(0)[0];
            // The body is the first value of the first form field, and it holds a JSON object. Its
            // jsdts property is itself a JSON string, which the next line parses again into the
            // row list. For example, a body of {"jsdts":"[{...},{...}]"} yields two rows.
            JsonObjs jsonObj = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<JsonObjs>(body);
            var list = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<ZuHes>>(jsonObj.jsdts);
            string dir = Server.MapPath("~/uploads");
            // The eight headers map to cells 0 to 7 in SaveFileJinhuo.
            return SaveFileJinhuo(dir, list, new[]
            {
                "商品编号",
                "供货商名称",
                "进货名称",
                "进货价格",
                "数量",
                "联系人",
                "备注",
                "操作时间"
            });
        }
        /// <summary>
        /// Same layout as the other writers, applied to ZuHes fields. Numbers and times are written
        /// as text.
        /// </summary>
        private string SaveFileJinhuo(string dir, List<ZuHes> list, string[] columns = null)
        {
            var filename = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(filename);
            var row1 = sheet.CreateRow(0);
            if (columns == null)
            {
                for (int j = 0; j < list.Count; j++, j++)
                {
                    IRow rowtemp = sheet.CreateRow(j);
                    rowtemp.CreateCell(0).SetCellValue(list[j].BatchCode);
                    rowtemp.CreateCell(1).SetCellValue(list[j].Name);
                    rowtemp.CreateCell(2).SetCellValue(list[j].GoodsName);
                    rowtemp.CreateCell(3).SetCellValue(list[j].PurTotalMoney.ToString());
                    rowtemp.CreateCell(4).SetCellValue(list[j].Number.ToString());
                    rowtemp.CreateCell(5).SetCellValue(list[j].SupplierLink);
                    rowtemp.CreateCell(6).SetCellValue(list[j].Remark);
                    rowtemp.CreateCell(7).SetCellValue(list[j].CreateTime.ToString());

                }
            }
            else
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    row1.CreateCell(i).SetCellValue(columns[i]);
                }
                if (list != null)
                {
                    int count = list.Count + 1;
                    for (int j = 1; j < count; j++)
                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].BatchCode);
                        rowtemp.CreateCell(1).SetCellValue(list[n].Name);
                        rowtemp.CreateCell(2).SetCellValue(list[n].GoodsName);
                        rowtemp.CreateCell(3).SetCellValue(list[n].PurTotalMoney.ToString());
                        rowtemp.CreateCell(4).SetCellValue(list[n].Number.ToString());
                        rowtemp.CreateCell(5).SetCellValue(list[n].SupplierLink);
                        rowtemp.CreateCell(6).SetCellValue(list[n].Remark);
                        rowtemp.CreateCell(7).SetCellValue(list[n].CreateTime.ToString());
                    }
                }
            }
            FileStream file2 = new FileStream(Path.Combine(dir, filename + ".xls"), FileMode.Create);
            workbook.Write(file2);
            file2.Close();
            return filename + ".xls";
        }
    }
    /// <summary>
    /// Target type for the posted body in OutputJinhuo. jsdts carries the row list as a
    /// JSON-encoded string that is deserialized in a second step.
    /// </summary>
    public class JsonObjs
    {
        public string json { get; set; }
        public string jsdts { get; set; }
    }
}
