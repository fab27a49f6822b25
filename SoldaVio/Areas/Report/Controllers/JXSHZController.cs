/*
 * Declares two data-carrier classes with no logic: ZuHes holds public fields for a goods batch
 * record, and MoneyPx pairs a card id and name with a sum.
 */
using SoldaVio.Controllers;
using System;
using System.Web;
using System.Web.Mvc;

namespace SoldaVio.Areas.Report.Controllers
{
    public class ZuHes
    {
        public string Name;
        public string SupplierLink;
        public string GoodsName;
        public string BatchCode;
        public decimal Number;
        public string Remark;
        public decimal PurTotalMoney;
        public DateTime CreateTime;
    }

    public class MoneyPx
    {
        public string CardId { get; set; }
        public string CardName { get; set; }
        /// <summary>
        /// The sum is typed as a string, so any formatting happens before it is stored here.
        /// </summary>
        public string SumMoney { get; set; }
    }
}
