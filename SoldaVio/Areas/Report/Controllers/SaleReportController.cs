/*
 * Declares plain data holders for sales reports, with no behavior; each class carries the columns
 * of one kind of report row. Most use public fields. MemPx and GoodsPx use properties and keep
 * counts and money totals as strings, so those values cannot be summed without parsing.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BrisaTec.Services.Customers;
using BrisaTec.Core.Data;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.ServiceModel.Channels;
using BrisaTec.Core;
using System.Data.SqlTypes;
using BrisaTec.Services.Goods;

namespace SoldaVio.Areas.Report.Controllers
{
    /// <summary>
    /// Holds one row of member, item and payment data. Money fields are decimal, so amounts keep
    /// exact cents.
    /// </summary>
    public class ZuHe
    {
        public String CardId;   //会员卡号
        public string CardName;   //会员名称
        public Int32 Number;  //项目次数
        public string GoodsName;  //项目名称
        public decimal TotalMoney;   //消费总额
        public decimal DiscountPrice;//折后价
        public decimal PayCash;//现金
        public DateTime CreateTime;//签单日期
        public string Remark;//备注
        public string MasterName;//操作者
    }

    public class MemPx
    { 
        public string CardId { get; set; }
        public string CardName { get; set; }
        public String Count { get; set; }
        public String  SumMoney { get; set; }
    }

    /// <summary>
    /// Holds the same per-row totals as MemPx plus a profit total, all stored as text.
    /// </summary>
    public class GoodsPx
    {
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public String Count { get; set; }
        public String SumMoney { get; set; }
        public String SumProfit { get; set; }
    }


    public class chongci
    {
        public string GoodsCode;   //项目编码
        public string CardName;   //会员名称
        public string GoodsName;  //项目名称
        public decimal PurchasePrice;   //项目价格
        public decimal DiscountPrice;     //折后价
        public DateTime StartTime;             //开始时间
        public DateTime EndTime;              //有效期
        public DateTime CreateTime;             //消费时间
        /// <summary>
        /// Stored as a byte here, while GuadanEntityJishi keeps its pricing type as a string, so
        /// moving values between the two needs a conversion.
        /// </summary>
        public byte PriceUnit;//结算单位
        public int PriceNum;//结算数量
    }

    public class JiCi
    {
        public string BillCode;
        public string GoodsCode;
        public string CardName;             //会员名称
        public DateTime CreateTime;         //消费时间
        /// <summary>
        /// Number is decimal here but Int32 in ZuHe, so only this class can hold a fractional
        /// count.
        /// </summary>
        public decimal Number;                  //项目次数
        public string GoodsName;               //项目名称

    }



    public class Package
    {
        public string BillCode;
        public string PackageId;        //会员套餐表编号
        public string MemName;          //会员卡
        public DateTime CreateTime;     //卡套餐时间
        public string PackageName;      //卡套餐名称    
    }


    public class GuadanEntity
    {
        public string GoodsType;   //商品类型S1为项目
        public string BillCode;   //会员卡编码
        public string GoodsCode;   //商品编码
        public string CardName;   //会员名称
        public string GoodsName;  //商品名称
        /// <summary>
        /// Decimal here allows fractional quantities, unlike ZuHe's integer Number.
        /// </summary>
        public decimal Number;   //商品数量
        public decimal DiscountPrice;     //折后价
        public decimal Point;             //积分
        public decimal TotalMoney;            //总价
        public DateTime CreateTime;             //消费时间
    }


    public class GuadanEntityJishi
    {
        public string BillCode;   //会员卡编码
        public string GoodsCode;   //商品编码
        public string CardName;   //会员名称
        public string GoodsName;  //商品名称
        public DateTime StartTime;   //服务有效起始
        public DateTime EndTime;     //服务有效截止
        public string PriceUnit;   //计价类型
        public decimal DiscountPrice;     //计价统一售价
        public decimal TotalMoney;       //合计计价
    }


}
