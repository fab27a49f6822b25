/*
 * Serves point log records to a report grid as JSON and exports them to an Excel file. Index and
 * GetCurrent pass paging values to the injected IPointLogService and wrap the result with its
 * TotalCount as {total, rows}. Output sends the posted list and fixed Chinese headers to SaveFile,
 * which builds an .xls workbook with NPOI, writes it under ~/uploads and returns only the file
 * name.
 */
using BrisaTec.Services.Customers;
using SoldaVio.Controllers;
using System;
using System.Web.Mvc;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System.Collections.Generic;
using System.IO;
using BrisaTec.Core.Domain.Customers;
namespace SoldaVio.Areas.Report.Controllers
{
    public class PointLogController : BaseHqController
    {
        private readonly IPointLogService _miService;
        public PointLogController(IPointLogService mService)
        {
            _miService = mService;
        }

        public ActionResult Index(int ps, int sk)
        {
            // Passes null as the first filter, then sk before ps.
            var data = _miService.GetAllPointLogs(null, sk, ps);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }

        //获取积分信息
        public JsonResult GetCurrent(int ps, int sk, bool orderdesc, string orderName, DateTime? start, DateTime? end, string carid)
        {
            // This overload takes sk before ps, then sort direction and column, an optional date
            // range and a card id filter.
            var data = _miService.GetAllPointLogss(sk, ps, orderdesc, orderName, start, end, carid);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }

        //导出积分
        public string Output(System.Collections.Generic.List<PointLog> point)
        {
            // The uploads folder must already exist, because FileMode.Create makes the file but
            // not its directory.
            string dir = Server.MapPath("~/uploads");
            return SaveFile(dir, point, new[]
            {
                "会员卡号",
                "会员名称",
                "变动积分",
                "变动类容",
                "变更时间",
                "操作员"
            });
        }
        private string SaveFile(string dir, List<PointLog> list, string[] columns = null)
        {
            // Builds the sheet and file name from the current time as formatted by the server
            // culture, stripping spaces, dashes, colons and slashes.
            var filename = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(filename);
            // Row 0 is reserved for the header cells.
            var row1 = sheet.CreateRow(0);
            if (columns == null)
            {
                for (int j = 0; j < list.Count; j++, j++)
                {
                    IRow rowtemp = sheet.CreateRow(j);
                    rowtemp.CreateCell(0).SetCellValue(list[j].CardId);
                    rowtemp.CreateCell(1).SetCellValue(list[j].CardName);
                    rowtemp.CreateCell(2).SetCellValue(list[j].ChangePoint.ToString());
                    rowtemp.CreateCell(3).SetCellValue(list[j].RevokeRemark);
                    rowtemp.CreateCell(4).SetCellValue(list[j].CreateTime.ToString());
                    rowtemp.CreateCell(5).SetCellValue(list[j].MasterName);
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
                    // Data rows start at 1 under the header, so with 3 records rows 1 to 3 are
                    // filled from list indexes 0 to 2.
                    int count = list.Count + 1;
                    for (int j = 1; j < count; j++)                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].CardId);
                        rowtemp.CreateCell(1).SetCellValue(list[n].CardName);
                        // ChangePoint and CreateTime are written as text, so Excel will not sort
                        // them as numbers or dates.
                        rowtemp.CreateCell(2).SetCellValue(list[n].ChangePoint.ToString());
                        rowtemp.CreateCell(3).SetCellValue(list[n].RevokeRemark);
                        rowtemp.CreateCell(4).SetCellValue(list[n].CreateTime.ToString());
                        rowtemp.CreateCell(5).SetCellValue(list[n].MasterName);
                    }
                }
            }
            FileStream file2 = new FileStream(Path.Combine(dir, filename + ".xls"), FileMode.Create);
            workbook.Write(file2);
            file2.Close();
            // Only the name is returned, so the caller must build the ~/uploads path to download
            // the file.
            return filename + ".xls";
        }
    }
}
