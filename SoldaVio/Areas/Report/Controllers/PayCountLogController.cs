/*
 * Records count top-ups for members and reports them. SavePay adds each requested count to a
 * member's per-goods PayCountList record, creating the record if none exists, then writes one
 * PayCountLog that sums the counts. The query actions pass their filters to the order-log,
 * pay-count-log and pay-count-list services and wrap the paged result as { total, rows }. Output
 * writes the pay count logs to an .xls file in ~/uploads and sends it back as a download.
 */
using System.Web;
using System.Web.Mvc;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Infrastructure;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Goods;
using BrisaTec.Services.Sys;
using SoldaVio.Controllers;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;

namespace SoldaVio.Areas.Report.Controllers
{
    public class JsonObGuadan
    {
        public string json { get; set; }
        public string jsdt { get; set; }
        public int tp { get; set; }
    }
    public class JsonObjJiCi
    {
        public string json { get; set; }
        public string jsdt { get; set; }
    }
    public class JsonObjChongCi
    {
        public string json { get; set; }
        public string jsdt { get; set; }
    }
    public class JsonObj
    {
        public int GoodsType { get; set; }
        public string end { get; set; }
        public string start { get; set; }
        public string jsdt { get; set; }
    }
    public class PayCountLogController : BaseHqController
    {
        public readonly IOrderLogService _olService;
        public readonly IPayCountLogService _payCountLogService;
        public readonly IPayCountListService _payCountListService;
        private readonly IMemCardService _msService;
        private readonly IGoodsInfoService _mService;

        public PayCountLogController(IOrderLogService olService, IPayCountLogService payCountLogService, IPayCountListService payCountListService,
            IMemCardService msService, IGoodsInfoService mService)
        {
            this._olService = olService;
            this._payCountLogService = payCountLogService;
            this._payCountListService = payCountListService;
            this._msService = msService;
            this._mService = mService;
        }

        [HttpPost]
        public JsonResult SavePay(MemCard memCard, string PassDateChange, Guid[] ids, int[] counts, string SumMoney)
        {
            // MasterId comes from the base controller. The master service is resolved through
            // EngineContext rather than injected, and only MasterName is used, to stamp the log.
            var master = EngineContext.Current.Resolve<IMasterService>().GetById(MasterId);
            // Only memCard.Id is read. The member is reloaded, and the stored CardId and CardName
            // are the values copied below.
            var mem = _msService.GetById(memCard.Id);
            // Every PayCountList record created in this call shares this 17-digit timestamp bill
            // code. Records that already exist keep their own.
            var bill = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            int total = 0;
            //会员充次：增加项目余量
            for (int i = 0; i < ids.Length; i++)
            {
                var goods = _mService.GetById(ids[i]);
                // The lookup by goods and member decides between insert and update, so repeated
                // top-ups for the same pair accumulate on one record.
                var pay = _payCountListService.GetByGoodsAndMember(goods.Id, mem.Id);
                if (pay == null)
                {
                    pay = new PayCountList();
                    pay.MemId = mem.Id;
                    pay.CardId = mem.CardId;
                    pay.CardName = mem.CardName;
                    pay.BillCode = bill;
                    pay.GoodsId = goods.Id;
                    pay.GoodsCode = goods.GoodsId;
                    pay.GoodsName = goods.GoodsName;
                    // A new record's counts are raised by counts[i] in the same way as an existing
                    // record's counts.
                    pay.PayCount += counts[i];
                    pay.Price = goods.Price;
                    pay.CompId = 0;
                    pay.SurplusCount += counts[i];
                    pay.Id = Guid.NewGuid();
                    _payCountListService.InsertPayCountList(pay);
                }
                else
                {
                    // Both totals grow together. For example, ids [A, B] with counts [3, 2] add 3
                    // to A's PayCount and SurplusCount and 2 to B's, and total ends at 5.
                    pay.PayCount += counts[i];
                    pay.SurplusCount += counts[i];
                    _payCountListService.UpdatePayCountList(pay);
                }
                total += counts[i];
            }
            //充次日志
            var log = new PayCountLog
            {
                Id = Guid.NewGuid(),
                CardId = mem.CardId,
                CardName = mem.CardName,
                TotalNum = total,
                TotalMoney = decimal.Parse(SumMoney),
                CreateTime = DateTime.Now,
                Remark = PassDateChange,
                MasterName = master.MasterName
            };
            _payCountLogService.InsertPayCountLog(log);
            // Returns 1 whenever no exception was thrown.
            return Json(1);
        }

        //删除客户
        [HttpPost]
        public JsonResult DeleteCustomer(Guid id)
        {
            // Deletes a PayCountList record by id through the pay count list service.
            this._payCountListService.DeleteById(id);
            return Json(1, JsonRequestBehavior.AllowGet);
        }

        //获取充次日志
        public ActionResult Index(int skip, int top)
        {
            var data = this._payCountLogService.GetAllPayCountLogs(null, skip, top);
            return Json(new { total = data.TotalCount, rows = data }, JsonRequestBehavior.AllowGet);
        }
        //根据ID查询充次细节
        public ActionResult IndexCardId(int ps, int sk, string id)
        {
            // The service receives id, sk and ps in that order.
            var list = this._payCountListService.GetCardPayCountLogs(id, sk, ps);
            return Json(new { total = list.TotalCount, rows = list }, JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        public JsonResult GetConditions(string BillCode, string CardId, string TotalMoney, int GoodsType, bool orderdesc,
            string orderName, int ps, int sk, DateTime? start, DateTime? end, int? sel)
        {
            // The service takes start and end first, and sk before ps, which differs from this
            // action's parameter order.
            var list = this._olService.GetAllConditions(start, end, CardId, TotalMoney, GoodsType, orderdesc, orderName, sk, ps, sel, BillCode);
            return Json(new { total = list.TotalCount, rows = list }, JsonRequestBehavior.AllowGet);
        }
        //根据条件查询数据
        public JsonResult GetData(string CardId, string TotalMoney, int? ps, int? sk,
            DateTime? start, DateTime? end, int? sel)
        {
            var list = this._olService.GetData(CardId, TotalMoney, ps, sk, start, end, sel);
            return Json(new { total = list.TotalCount, rows = list }, JsonRequestBehavior.AllowGet);
        }

        //导出充次
        public FileResult Output()
        {
            // The export always uses the fixed arguments null, 0 and 100. It does not follow the
            // skip and top that a caller passes to Index.
            var list = this._payCountLogService.GetAllPayCountLogs(null, 0, 100);
            string dir = Server.MapPath("~/uploads");
            string file = SaveFile(dir, list, new[]
            {
                "会员卡号",
                "会员名称",
                "会员数量",
                "充次金额",
                "充次时间",
                "备注",
                "操作员"
            });
            // For IE, the file is opened as a stream and the headers are set to UTF-8 so the
            // Chinese download name survives. Content-Disposition carries the URL-encoded name.
            // FileStreamResult disposes the stream after writing it.
            if (Request.Browser.Browser == "IE")
            {
                // 利用流的形式读取文件
                FileStream fs = new FileStream(Path.Combine(dir, file), FileMode.Open, FileAccess.Read);
                // utf-8  是为了解决中文名称乱码问题
                Encoding encoding = Encoding.UTF8;
                Response.Charset = encoding.WebName;
                Response.HeaderEncoding = encoding;
                // 在头部添加一个标签 attactment  就是使用流的形式传输
                Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\"", (Request.Browser.Browser == "IE" ? HttpUtility.UrlEncode("会员充次.xls", encoding) : "会员充次.xls")));
                return File(fs, "application/ms-excel", "会员充次");
            }
            // Other browsers get a FilePathResult that reads the saved file by its path.
            return File(Path.Combine(dir, file), "application/ms-excel", "会员充次");
        }

        private string SaveFile(string dir, IPagedList<PayCountLog> list, string[] columns = null)
        {
            // The name is DateTime.Now.ToString() with separators removed, so it follows the
            // current culture and resolves only to seconds. An export in the same second
            // overwrites the earlier file.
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
                    rowtemp.CreateCell(2).SetCellValue(list[j].TotalNum.ToString());
                    rowtemp.CreateCell(3).SetCellValue(list[j].TotalMoney.ToString());
                    rowtemp.CreateCell(4).SetCellValue(list[j].CreateTime.ToString());
                    rowtemp.CreateCell(5).SetCellValue(list[j].Remark);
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
                    // Item n goes in row n + 1 under the header row, so 5 logs fill rows 1 to 5.
                    for (int j = 1; j < count; j++)
                    {
                        var n = j - 1;
                        IRow rowtemp = sheet.CreateRow(j);
                        rowtemp.CreateCell(0).SetCellValue(list[n].CardId);
                        rowtemp.CreateCell(1).SetCellValue(list[n].CardName);
                        rowtemp.CreateCell(2).SetCellValue(list[n].TotalNum.ToString());
                        rowtemp.CreateCell(3).SetCellValue(list[n].TotalMoney.ToString());
                        rowtemp.CreateCell(4).SetCellValue(list[n].CreateTime.ToString());
                        rowtemp.CreateCell(5).SetCellValue(list[n].Remark);
                        rowtemp.CreateCell(6).SetCellValue(list[n].MasterName);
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
