/*
 * Models an activity as a type byte, a name, an ActTime period, an ActInfo pair of decimals, a
 * remark, and owning company and shop ids. All three classes only carry data.
 */
using System;
using BrisaTec.Core.Domain.Sys;
using BrisaTecUtil;

namespace SoldaVio.Areas.Report.Models
{
    public class ActivityModel
    {
        public int Id { get; set; }
        /// <summary>
        /// A byte, so the value ranges from 0 to 255.
        /// </summary>
        public byte ActType { get; set; }
        public string ActName { get; set; }
        public ActTime ActTime { get; set; }
        public ActInfo ActInfo { get; set; }
        public string Remark { get; set; }
        public int CompId { get; set; }
        public int ShopId { get; set; }
    }

    public class ActInfo
    {
        public decimal value1 { get; set; }
        public decimal value2 { get; set; }
        public bool IsDouble { get; set; }
    }

    public class ActTime
    {
        public int timeType { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public string value { get; set; }

    }
}
