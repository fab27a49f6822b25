/*
 * Reads and saves the system-settings record and backs up or restores the database file in
 * App_Data. The save actions share one pattern. A record judged new gets a fresh Guid and is
 * inserted whole. An existing record is loaded by Id, only the fields of one settings group are
 * copied onto it, and it is passed to UpdateSysArguments. AddSys and AddSys1–AddSys4 judge "new"
 * by an empty Id, while AddSystj judges it by whether GetById finds a record. Download streams the
 * .sdf file to the client. Upload first copies that file to a timestamped name, then overwrites it
 * with the posted file.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Logging;
using BrisaTec.Services.Setup;
using SoldaVio.Controllers;
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace SoldaVio.Areas.Sys.Controllers
{
    public class SysArgumentsController : BaseHqController
    {
        #region 属性注入
        /// <summary>
        /// Audit sink; every save action writes an Information entry tagged with MasterId from the
        /// base controller.
        /// </summary>
        private readonly ILogger _logger;
        private readonly ISysArgumentsService _sysService;
        /// <summary>
        /// Both services arrive through the constructor and are kept for the lifetime of this
        /// controller instance.
        /// </summary>
        public SysArgumentsController(ISysArgumentsService sysService,ILogger logger)
        {
            _sysService = sysService;
            _logger = logger;
        }
        #endregion

        #region 页面路由

        public ActionResult Index()
        {
            // The response uses the { Total, Rows } shape: Total comes from TotalCount of the
            // result, and Rows is the result itself.
            var model = _sysService.GetAllSysArgumentss(null, 0, 100);
            return Json(new { Total = model.TotalCount, Rows = model }, JsonRequestBehavior.AllowGet);
        }
        #endregion
        /// <summary>
        /// 添加系统参数
        /// </summary>
        /// <param name="sys"></param>
        /// <returns></returns>
        public JsonResult AddSystj(SysArguments sys)
        {
            // Assigned only in the update branch, so after an insert the JSON body is null and the
            // client gets the record back only when updating.
            SysArguments model = null;
            // Existence is decided by lookup, not by Guid.Empty. A posted Id that is not in the
            // store is replaced by a new Guid before insert.
            var data = _sysService.GetById(sys.Id);
            if (data == null)
            {
                sys.Id = Guid.NewGuid();
              
                _logger.InsertLog(MasterId,BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加设置", "添加设置数据成功");
                _sysService.InsertSysArguments(sys);
            }
            else
            {
                // Only the six fields below are copied. All other columns keep their stored
                // values, so this action leaves the other settings groups untouched.
                model = _sysService.GetById(sys.Id);
                model.MoneyPrecision = sys.MoneyPrecision;
                model.PointPrecision = sys.PointPrecision;
                model.CashPercent = sys.CashPercent;

                model.IsModifyProPriceCons = sys.IsModifyProPriceCons;
                model.IsModifyProTotalCons = sys.IsModifyProTotalCons;
                model.Istuijiansongjifen = sys.Istuijiansongjifen;
                _sysService.UpdateSysArguments(model);
            }
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// 系统备份
        /// </summary>
        public FileStreamResult Download()
        {
            //得到文件路径
            string fullPath = Server.MapPath("~/App_Data/BrisaTec.Db.sdf");
           
            // The download name is built from the current time plus ".sdf", so the client never
            // sees the on-disk file name.
            string fileName =DateTime.Now.ToString("yyyyMMddHHms")+".sdf";
            // FileMode.Open requires the file to exist and throws FileNotFoundException otherwise.
            // The FileStreamResult writes the stream to the response.
            return File(new FileStream(fullPath, FileMode.Open), "text/plain", fileName);
        }
        /// <summary>
        /// Walks the tree below sources recursively but acts only on directories: entries that are
        /// FileInfo are skipped. The result is the folder structure alone. For example, sources
        /// containing b/c produces dest/b and dest/b/c with no files.
        /// </summary>
        void CopyFile(string sources, string dest)
        {
            DirectoryInfo sourcedir = new DirectoryInfo(sources);
            string destdir;
            // 获取目录下（不包含子目录）的文件和子目录
            foreach (FileSystemInfo fsinfo in sourcedir.GetFileSystemInfos())
            {
                // 组合目标路径
                destdir = Path.Combine(dest, fsinfo.Name);
                // 只处理子目录
                if (!(fsinfo is FileInfo))
                {
                    // 创建子目录
                    Directory.CreateDirectory(destdir);
                    // 递归复制子目录
                    CopyFile(fsinfo.FullName, destdir);
                }
            }
        }
        /// <summary>
        /// 系统还原
        /// </summary>
        
        public void Upload()
        {
          
            // Same App_Data file that Download reaches through Server.MapPath, built here from the
            // application base directory.
            string appDataDir = System.AppDomain.CurrentDomain.BaseDirectory + "App_Data\\";
            string SourceFilename = "BrisaTec.Db.sdf";
            // Copies the current database aside before it is overwritten. File.Copy throws if the
            // source is missing or a file with the target name already exists; milliseconds in the
            // name make that collision unlikely.
            var name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".sdf";
            System.IO.File.Copy(Path.Combine(appDataDir, SourceFilename), Path.Combine(appDataDir, name));

            var t = "";
          
            // After the loop, t holds the last form-file key. With several uploads only the last
            // is used; with none, t stays "".
            foreach (string file in Request.Files)
            {
                t = file;
            
            }
            {
                // The live file is replaced only when HasFiles.HasFile accepts the posted file.
                // Otherwise the timestamped copy is the only change.
                if (HasFiles.HasFile(Request.Files[t]))
                {
                    var name1 = Request.Files[t].ContentType;
                    var data1 = Request.Files[t].InputStream;
                    string filePath = System.AppDomain.CurrentDomain.BaseDirectory + "App_Data\\";
                    string fileName = "BrisaTec.Db.sdf";
                    // SaveAs overwrites the database file in place with the uploaded content.
                    Request.Files[t].SaveAs(Path.Combine(filePath, fileName));
                }
                // Redirects to the static page whether or not a file was saved.
                Response.Redirect("/message.html");
            }
        }

        [HttpPost]
        public JsonResult AddSys(SysArguments sys)
        {
            // Stays null on the insert path, so an add returns a null JSON body.
            SysArguments entity = null;
            // An empty Id marks a new record: the whole posted object is inserted, with every
            // group's fields as posted.
            if (sys.Id == Guid.Empty)
            {
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加消费设置", "添加消费设置数据成功");
                sys.Id = Guid.NewGuid();
                _sysService.InsertSysArguments(sys);
            }
            else
            {
                entity = _sysService.GetById(sys.Id);
                entity.MoneyPrecision = sys.MoneyPrecision;
                entity.PointPrecision = sys.PointPrecision;
                entity.CashPercent = sys.CashPercent;

                // The recommendation settings come in two parallel sets, the plain ones and the
                // *Money ones. Each set is copied field by field.
                entity.RecommendConditions = sys.RecommendConditions;
                entity.RecommendType = sys.RecommendType;
                entity.Istuijiansongjifen = sys.Istuijiansongjifen;
                entity.RecommendFixed = sys.RecommendFixed;

                entity.RecommendConditionsMoney = sys.RecommendConditionsMoney;
                entity.RecommendTypeMoney = sys.RecommendTypeMoney;
                entity.IstuijiansongjifenMoney = sys.IstuijiansongjifenMoney;
                entity.RecommendFixedMoney = sys.RecommendFixedMoney;

                entity.RecommendBuy = sys.RecommendBuy;
                entity.RecommendMoney = sys.RecommendMoney;
                entity.IsModifyProPriceCons = sys.IsModifyProPriceCons;
                entity.IsModifyProTotalCons = sys.IsModifyProTotalCons;
                entity.Istuijiansongjifen = sys.Istuijiansongjifen;
                // The log entry is written before UpdateSysArguments is called.
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改消费设置", "修改消费设置数据成功");
                _sysService.UpdateSysArguments(entity);
            }
            return Json(entity, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult AddSys1(SysArguments sys)
        {
            SysArguments entity = null;
            if (sys.Id == Guid.Empty)
            {
                sys.Id= Guid.NewGuid();
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加密码相关设置", "添加密码相关设置数据成功");
                _sysService.InsertSysArguments(sys);
            }
            else
            {
                entity = _sysService.GetById(sys.Id);
                // Password group: only these six fields are copied onto the stored record.
                entity.IsRegMemPwd = sys.IsRegMemPwd;
                entity.MemberDefaultPassword = sys.MemberDefaultPassword;
                entity.IsRegMemNullPwd = sys.IsRegMemNullPwd;
                entity.IsBusinessPwd= sys.IsBusinessPwd;
                entity.IsConsumptionPwd = sys.IsConsumptionPwd;
                entity.IsPointExchangePwd= sys.IsPointExchangePwd;
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改密码相关设置", "修改密码相关设置数据成功");
                _sysService.UpdateSysArguments(entity);
            }
            return Json(entity, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult AddSys2(SysArguments sys)
        {
            SysArguments entity = null;
            if (sys.Id == Guid.Empty)
            {
                sys.Id = Guid.NewGuid();
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加短信设置", "添加短信数据成功");
                _sysService.InsertSysArguments(sys);
            }
            else
            {
                entity = _sysService.GetById(sys.Id);
                // SMS group: one master switch plus one flag per member event; nothing outside
                // this group is copied.
                entity.IsSystemSms = sys.IsSystemSms;

                entity.IsSmsMemReg = sys.IsSmsMemReg;
                entity.IsSmsMemChangecard = sys.IsSmsMemChangecard;
                entity.IsSmsMemPostponedt = sys.IsSmsMemPostponedt;
                entity.IsSmsMemRelegation = sys.IsSmsMemRelegation;
                entity.IsSmsMemPointsClear = sys.IsSmsMemPointsClear;

                entity.IsSmsMemPwdReset = sys.IsSmsMemPwdReset;
                entity.IsSmsMemLossLock = sys.IsSmsMemLossLock;
                entity.IsPinMemConsumeRef = sys.IsPinMemConsumeRef;
                entity.IsSmsMemRecharge = sys.IsSmsMemRecharge;
                entity.IsSmsMemChangePoints = sys.IsSmsMemChangePoints;

                entity.IsSmsMemRenewalTimes = sys.IsSmsMemRenewalTimes;
                entity.IsSmsMemRapidConsumption = sys.IsSmsMemRapidConsumption;
                entity.IsSmsMemConsumerProducts = sys.IsSmsMemConsumerProducts;
                entity.IsSmsMemGiftExchange = sys.IsSmsMemGiftExchange;
                entity.IsSmsMemRef = sys.IsSmsMemRef;

                entity.IsSmsMemConsumeRef = sys.IsSmsMemConsumeRef;
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改短信设置", "修改短信数据成功");
                _sysService.UpdateSysArguments(entity);
            }
            return Json(entity, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult AddSys3(SysArguments sys)
        {
            SysArguments entity = null;
            if (sys.Id == Guid.Empty)
            {
                sys.Id = Guid.NewGuid();
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加小票设置", "添加小票数据成功");
                _sysService.InsertSysArguments(sys);
            }
            else
            {
                entity = _sysService.GetById(sys.Id);
                // Receipt group: the per-operation print flags plus the PrintTop, PrintDown and
                // Phone values.
                entity.IsPrintRechargeMoney = sys.IsPrintRechargeMoney;
                entity.IsPrintRechargeCount = sys.IsPrintRechargeCount;
                entity.IsPrintQuickConsume = sys.IsPrintQuickConsume;
                entity.IsPrintGoodsConsume = sys.IsPrintGoodsConsume;
                entity.IsPrintReturnGoods = sys.IsPrintReturnGoods;
                entity.IsPrintGiftExchange = sys.IsPrintGiftExchange;
                entity.jifenbiandong = sys.jifenbiandong;
                entity.PrintTop = sys.PrintTop;
                entity.PrintDown = sys.PrintDown;
                entity.Phone = sys.Phone;
                entity.yueduihuan = sys.yueduihuan;
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改小票设置", "修改小票数据成功");
                _sysService.UpdateSysArguments(entity);
            }
            return Json(entity, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult AddSys4(SysArguments sys)
        {
            SysArguments entity = null;
            if (sys.Id == Guid.Empty)
            {
                sys.Id = Guid.NewGuid();
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "添加进销存设置", "添加进销存数据成功");
                _sysService.InsertSysArguments(sys);
            }
            else
            {
                entity = _sysService.GetById(sys.Id);
                // Only the three Jxc fields are copied onto the stored record.
                entity.JxcInventoryAlarm = sys.JxcInventoryAlarm;
                entity.JxcSalesApproach = sys.JxcSalesApproach;
                entity.JxcInformationSharing = sys.JxcInformationSharing;
                _logger.InsertLog(MasterId, BrisaTec.Core.Domain.Logging.LogLevel.Information, "修改进销存设置", "修改进销存数据成功");
                _sysService.UpdateSysArguments(entity);
            }
            return Json(entity, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        ///编辑
        /// </summary>
        public JsonResult Get(Guid id)
        {
            // Returns a null JSON body when no record has that id.
            return Json(_sysService.GetById(id), JsonRequestBehavior.AllowGet);
        }
    }
}
