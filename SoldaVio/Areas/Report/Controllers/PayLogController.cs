/*
 * Lists top-up (PayLog) records as JSON, filtered by card, amount, date range and sel through
 * IPayLogService, and exports the same filtered set to an .xls file. The export writes the file to
 * ~/uploads under a timestamp name and returns only that name. Row 0 holds the headers and item n
 * goes in row n + 1.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Customers;
using System;
using System.Web.Mvc;
using SoldaVio.Controllers;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.IO;

namespace SoldaVio.Areas.Report.Controllers
{
    public class PayLogController : BaseHqController
    {
        public readonly IPayLogService _mService;
        public PayLogController(IPayLogService mService)
        {
            _mService = mService;
        }

        public ActionResult Index()
        {
            // Fixed arguments null, 0 and 100, no matter what the request contains.
            var data = _mService.GetAllPayLogs(null, 0, 100);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }

        //综合查询充值记录
        [HttpPost]
        public JsonResult GetAllConditions(string CardId, string PayMoney, int? ps, int? sk,
            DateTime? start, DateTime? end, int? sel)
        {
            // A missing sk defaults to 0 and a missing ps defaults to 100. The service takes sk
            // before ps.
            var data = _mService.GetAllConditions(start, end, CardId, PayMoney, sk ?? 0, ps ?? 100, sel);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }
        //导出充值日志
        public string Output(string CardId, string PayMoney, int? ps, int? sk,
            DateTime? start, DateTime? end, int? sel)
        {
            string dir = Server.MapPath("~/uploads");
            // The same filters are applied, but 0 and int.MaxValue are passed in the sk and ps
            // positions, so the whole filtered set is requested rather than one page.
            var list = _mService.GetAllConditions(start, end, CardId, PayMoney, 0, int.MaxValue, sel);
            return SaveFile(dir, list, new string[]
            {
                "会员卡号",
                "名称",
                "充值金额",
                "备注",
                "充次时间",
                "操作员"
            });
        }
        /// <summary>
        /// Same layout as the other report writers, applied to PayLog fields. The amount and the
        /// time are written as text.
        /// </summary>
        private string SaveFile(string dir, IPagedList<PayLog> list, string[] columns = null)
        {
            // The name follows the current culture's DateTime.ToString with separators removed and
            // resolves only to seconds. FileMode.Create below overwrites a same-second file.
            var filename = DateTime.Now.ToString().Replace(" ", "").Replace("-", "").Replace(":", "").Replace("/", "");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(filename);
            IRow row1 = sheet.CreateRow(0);
            if (columns == null)
            {
                for (int j = 0; j < list.Count; j++, j++)
                {
                    IRow rowtemp = sheet.CreateRow(j);
                    rowtemp.CreateCell(0).SetCellValue(list[j].CardId);
                    rowtemp.CreateCell(1).SetCellValue(list[j].CardName);
                    rowtemp.CreateCell(2).SetCellValue(list[j].PayMoney.ToString());
                    rowtemp.CreateCell(3).SetCellValue(list[j].Remark);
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
                    // With 2 items, count is 3, so rows 1 and 2 receive items 0 and 1.
                    int count = list.Count + 1;
                    for (int j = 1; j < count; j++)                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].CardId);
                        rowtemp.CreateCell(1).SetCellValue(list[n].CardName);
                        rowtemp.CreateCell(2).SetCellValue(list[n].PayMoney.ToString());
                        rowtemp.CreateCell(3).SetCellValue(list[n].Remark);
                        rowtemp.CreateCell(4).SetCellValue(list[n].CreateTime.ToString());
                        rowtemp.CreateCell(5).SetCellValue(list[n].MasterName);
                    }
                }
            }
            FileStream file2 = new FileStream(Path.Combine(dir, filename + ".xls"), FileMode.Create);
            workbook.Write(file2);
            file2.Close();
            return filename + ".xls";
        }


    }
}
