/*
 * Copies member levels and then member cards from one SQL Server Compact database into another
 * through the target Entity Framework context. Levels must go first, because each card's level is
 * found by mapping its source level Id to a level name and then to the Guid of the newly inserted
 * level with that name. Rows are read with raw SQL through the source connection string, not
 * through the src context.
 */
using DBCode;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Nop.Data.Tests
{
    public class MoveData
    {
        /// <summary>
        /// Source connection string used by both raw SQL reads in SetUp.
        /// </summary>
        private string sourceConnectionString = "Data Source=D:\\SoldaVio2\\SoldaVio\\App_Data\\BrisaTec.Db111.sdf;Persist Security Info=False";
        protected BrisaTecObjectContext src;
        protected BrisaTecObjectContext to;
        public void SetUp()
        {
            // Set before the contexts are created so Entity Framework connects through the SQL
            // Server Compact 4.0 provider.
            Database.DefaultConnectionFactory = new SqlCeConnectionFactory("System.Data.SqlServerCe.4.0");

            to = new BrisaTecObjectContext("Data Source=D:\\SoldaVio2\\SoldaVio\\App_Data\\BrisaTec.Db.sdf;encryption mode=platform default;password=YOUR_DB_PASSWORD");       
            src = new BrisaTecObjectContext("Data Source=D:\\SoldaVio2\\SoldaVio\\App_Data\\BrisaTec.Db111.sdf;Persist Security Info=False");

            var mc = to.Set<MemCard>();
            var lv = to.Set<MemLevel>();


            List<MemLevel> mes = new List<MemLevel>();
            // Maps each source level's integer Id to its name; if two source levels share a name,
            // both resolve to the first new level with that name.
            var orglevel = new Dictionary<int, string>();
            //插入等级
            var dtlv = SqlCeHelper.ExecuteDataTable(sourceConnectionString, CommandType.Text, "select * from MemLevel");
            
            for (int i = 0; i < dtlv.Rows.Count; i++)
            {
                var me = new MemLevel();
                me.Id = Guid.NewGuid();
                me.LevelName = dtlv.Rows[i]["LevelName"].ToString();
                lv.Add(me);
                mes.Add(me);
                // int.Parse throws on a non-numeric Id, and a repeated Id makes Add throw.
                orglevel.Add(int.Parse(dtlv.Rows[i]["Id"].ToString()), me.LevelName);
                // Saved once per row, so a failure part way through leaves the earlier rows in the
                // target.
                to.SaveChanges();
            }

            //插入会员卡
            var dt =SqlCeHelper.ExecuteDataTable(sourceConnectionString, CommandType.Text, "select * from memcard");

            
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var me = new MemCard();
                me.Id = Guid.NewGuid();
                me.CardId = dt.Rows[i]["CardId"].ToString();
                me.CardName = dt.Rows[i]["CardName"].ToString();
                me.Mobile = dt.Rows[i]["Mobile"].ToString();
                me.PassWord = dt.Rows[i]["PassWord"].ToString();
                me.Sex = dt.Rows[i]["Sex"].ToString();
                // A null column is copied as null, or as 0 for an amount.
                me.Birthday = Read(dt.Rows[i], "Birthday", DateTime.Parse);
                me.PassDate = Read(dt.Rows[i], "PassDate", DateTime.Parse);
                me.Point = Read(dt.Rows[i], "Point", decimal.Parse) ?? 0;
                //余额、累计、联系方式、操作员与建卡时间
                me.Money = Read(dt.Rows[i], "Money", decimal.Parse) ?? 0;
                me.TotalBuy = Read(dt.Rows[i], "TotalBuy", decimal.Parse) ?? 0;
                me.TotalPay = Read(dt.Rows[i], "TotalPay", decimal.Parse) ?? 0;
                me.TotalCount = Read(dt.Rows[i], "TotalCount", decimal.Parse) ?? 0;
                me.Address = dt.Rows[i]["Address"].ToString();
                me.Email = dt.Rows[i]["Email"].ToString();
                me.MasterName = dt.Rows[i]["MasterName"].ToString();
                me.CreateTime = Read(dt.Rows[i], "CreateTime", DateTime.Parse) ?? DateTime.Now;
                me.Province = dt.Rows[i]["Province"].ToString();
                me.City = dt.Rows[i]["City"].ToString();
                me.Area = dt.Rows[i]["Area"].ToString();
                // For a card whose Level column is 3, orglevel[3] gives that level's name and the
                // Guid of the matching new level is stored; a level number with no source row
                // throws KeyNotFoundException.
                me.Level =mes.FirstOrDefault(p=>p.LevelName== orglevel[int.Parse(dt.Rows[i]["Level"].ToString())]).Id;
                mc.Add(me);
                to.SaveChanges();

            }


        }


        /// <summary>
        /// 读一列：空（null）为 null，否则按 parse 转换
        /// </summary>
        private static T? Read<T>(DataRow row, string column, Func<string, T> parse) where T : struct
        {
            return row[column] == DBNull.Value ? (T?)null : parse(row[column].ToString());
        }

        protected string GetTestDbName(string dbpath)
        {
            // Wraps a file path in a Compact connection string, e.g. path P gives "Data
            // Source=P;Persist Security Info=False".
            return "Data Source=" + dbpath + ";Persist Security Info=False";
        }
    }
}
