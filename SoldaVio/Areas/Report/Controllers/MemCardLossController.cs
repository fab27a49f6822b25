/*
 * Serves a member-loss report. Index returns a fixed first page of card logs as JSON.
 * GetAllLastBuy returns a page of cards filtered by last purchase. Output runs the same query and
 * writes the page to an .xls workbook under the uploads folder. The JSON actions wrap each page as
 * Total, taken from TotalCount, and Data, the page itself. SaveFile builds the workbook in memory
 * with NPOI, writes it to disk and returns only the file name, not the full path.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Services.Customers;
using BrisaTec.Core.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.ServiceModel.Channels;
using BrisaTec.Core;
using System.Data.SqlTypes;

namespace SoldaVio.Areas.Report.Controllers
{
    /// <summary>
    /// 会员流失报表
    /// </summary>
    public class MemCardLossController : SoldaVio.Controllers.BaseHqController
    {
        public readonly IMemCardService _myService;
        public MemCardLossController(IMemCardService mService)
        {
            _myService = mService;
        }
        // GET: /Report/MemCardLoss/


        /// <summary>
        /// 会员流失报表
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // Passes null and the numbers 0 and 100 to the service. AllowGet is needed because MVC
            // rejects JSON for GET requests by default.
            var data = _myService.GetAllMemCardLogs(null,0,100);
            return Json(new
            {
                Total = data.TotalCount,
                Data = data
            }, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// 会员流失报表分类查询
        /// </summary>
        /// <returns></returns>
        public JsonResult GetAllLastBuy(int ps, int sk, DateTime? LastBuy)
        {
            // The service takes the skip count before the page size, the reverse of this action's
            // parameter order.
            var data = _myService.GetAllLastBuy(sk, ps, LastBuy);
            return Json(new
            {
                Total = data.TotalCount,
                Data = data
            }, JsonRequestBehavior.AllowGet);
        }

        public string Output(int ps, int sk, DateTime? LastBuy)
        {
            string path = Server.MapPath("~/uploads");
            // Uses the same query as GetAllLastBuy, so for equal ps, sk and LastBuy the sheet
            // holds the page the JSON action returns.
            var data = _myService.GetAllLastBuy(sk, ps, LastBuy);
            // The seven headers line up with cells 0 to 6 that SaveFile fills, in the same order.
            return SaveFile(path, data, new string[] { "会员卡号", "会员名称", "性别", "联系电话", "状态", "累计消费", "最后消费时间" });
        }

        private string SaveFile(string dir, IPagedList<BrisaTec.Core.Domain.Customers.MemCard> list, string[] columns = null)
        {
            // The timestamp runs to milliseconds and gives 17 digits. It names both the sheet and
            // the file.
            string str = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(str);
            IRow row0 = sheet.CreateRow(0);
            if (columns == null)
            {
                #region 中文标题
                for (int i = 0; i < list.Count; i++, i++) 
                {
                    IRow row = sheet.CreateRow(i);
                    row.CreateCell(0).SetCellValue(list[i].CardId);
                    row.CreateCell(1).SetCellValue(list[i].CardName);
                    row.CreateCell(2).SetCellValue(list[i].Sex);
                    row.CreateCell(3).SetCellValue(list[i].Mobile);

                    // Only state codes 0, 1 and 2 get a text label; any other value leaves cell 4
                    // unset.
                    int state = list[i].State;
                    switch (state)
                    {
                        case 0:
                            row.CreateCell(4).SetCellValue("正常");
                            break;
                        case 1:
                            row.CreateCell(4).SetCellValue("锁定");
                            break;
                        case 2:
                            row.CreateCell(4).SetCellValue("流失");
                            break;
                    }
                    row.CreateCell(5).SetCellValue(list[i].TotalBuy.ToString());
                    row.CreateCell(6).SetCellValue(list[i].LastBuy.ToString());
                }
                #endregion
            }
            else
            {
                #region 自定义标题
                for (int i = 0; i < columns.Length; i++)
                {
                    row0.CreateCell(i).SetCellValue(columns[i]);
                }
                // A null page yields a sheet with headers only.
                if (list != null)
                {
                    // Sheet rows run one ahead of list indexes because row 0 holds the headers.
                    // With 3 cards, cc is 4, so rows 1 to 3 take items 0 to 2.
                    int cc = list.Count + 1;
                    for (var i = 1; i < cc; i++)
                    {
                        var ri = i - 1;
                        IRow row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(list[ri].CardId);
                        row.CreateCell(1).SetCellValue(list[ri].CardName);
                        row.CreateCell(2).SetCellValue(list[ri].Sex);
                        row.CreateCell(3).SetCellValue(list[ri].Mobile);

                        int state = list[ri].State;
                        switch (state)
                        {
                            case 0:
                                row.CreateCell(4).SetCellValue("正常");
                                break;
                            case 1:
                                row.CreateCell(4).SetCellValue("锁定");
                                break;
                            case 2:
                                row.CreateCell(4).SetCellValue("流失");
                                break;
                        }
                        // Totals and dates are written as text through ToString, so they follow
                        // the server culture's format and are not numeric or date cells.
                        row.CreateCell(5).SetCellValue(list[ri].TotalBuy.ToString());
                        row.CreateCell(6).SetCellValue(list[ri].LastBuy.ToString());
                    }
                }
                #endregion
            }
            // Writes the binary HSSF format to match the .xls extension. FileMode.Create replaces
            // any existing file of the same name.
            FileStream files = new FileStream(Path.Combine(dir, str + ".xls"), FileMode.Create); //新建文件 
            workbook.Write(files);
            files.Close();
            return str + ".xls";
        }
    }
}
