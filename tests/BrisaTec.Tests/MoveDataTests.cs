/*
 * Tests copying member levels and member cards from an old-layout source database, where level
 * keys are ints, into the program's database, where they are Guids. Each test rebuilds the source
 * through Source, runs MoveData.SetUp, then reads the copied rows back through Query. Query
 * matches only rows ending in the instance's suffix. xUnit makes a new instance for every test, so
 * each test has its own Sfx, and Dispose deletes exactly those suffixed rows from the program
 * database afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 旧库（整数等级 Id）到当前库的会员等级与会员卡复制（Nop.Data.Tests.MoveData）：
    /// Compact 连接串中的 BrisaTec.Db111.sdf 经替身落到测试 MariaDB 的 BrisaTec_Db111，BrisaTec.Db.sdf 即程序自己的库（BRISATEC_CONN）
    /// </summary>
    public class MoveDataTests : IDisposable
    {
        /// <summary>
        /// Name of the program's database, taken from the test connection string; Query and Dispose
        /// open this one, while Source works on the separate source database.
        /// </summary>
        private static readonly string Db = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("BRISATEC_CONN")).Database;
        /// <summary>本次复制的等级名与卡号的后缀，测试结束时按它删去复制进程序库的行</summary>
        private readonly string Sfx = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Opens a new connection with the test settings but the given default database; an empty
        /// name connects with no default database, which Source needs to drop and create the source
        /// database.
        /// </summary>
        private static MySqlConnection Open(string database)
        {
            var b = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("BRISATEC_CONN")) { Database = database };
            var conn = new MySqlConnection(b.ConnectionString);
            conn.Open();
            return conn;
        }

        private static void Exec(MySqlConnection conn, string sql, params object[] values)
        {
            using (var cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>程序库中本次复制的行（like @p0 取后缀）</summary>
        private DataTable Query(string sql)
        {
            using (var conn = Open(Db))
            using (var adapter = new MySqlDataAdapter(sql, conn))
            {
                // The only parameter is bound to '%' + Sfx, so callers write 'like @p0' and get
                // just this test's rows.
                adapter.SelectCommand.Parameters.AddWithValue("@p0", "%" + Sfx);
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// 新建旧布局的源库并填入等级与会员卡（卡的第 4 项为等级号），等级名与卡号都加上后缀
        /// </summary>
        private void Source(object[][] levels, object[][] cards)
        {
            using (var conn = Open(""))
            {
                // Dropping first makes each test start from an empty source, whatever an earlier
                // test left there.
                Exec(conn, "drop database if exists BrisaTec_Db111");
                Exec(conn, "create database BrisaTec_Db111");
            }
            using (var conn = Open("BrisaTec_Db111"))
            {
                // Old layout: levels keyed by a plain int, and memcard.Level holding that int
                // rather than a Guid.
                Exec(conn, "create table MemLevel (Id int primary key, LevelName varchar(50))");
                Exec(conn, "create table memcard (Id int auto_increment primary key, CardId varchar(50), CardName varchar(50), Mobile varchar(20), PassWord varchar(50), Sex varchar(4), " +
                    "Birthday datetime, PassDate datetime, Point decimal(18,2), Province varchar(50), City varchar(50), Area varchar(50), Level int, " +
                    "Money decimal(18,2), TotalBuy decimal(18,2), TotalPay decimal(18,2), TotalCount decimal(18,2), Address varchar(50), Email varchar(50), MasterName varchar(50), CreateTime datetime)");
                // The suffix is joined on in SQL through concat, so each level name ends in the
                // six suffix characters.
                foreach (var l in levels)
                    Exec(conn, "insert into MemLevel (Id, LevelName) values (@p0, concat(@p1, @p2))", l[0], l[1], Sfx);
                // Per card only the number (suffixed via @p4), name, mobile and level number vary;
                // every other column gets the same fixed values, which the first test checks after
                // the copy.
                foreach (var c in cards)
                    Exec(conn, "insert into memcard (CardId, CardName, Mobile, Level, PassWord, Sex, Birthday, PassDate, Point, Province, City, Area, " +
                        "Money, TotalBuy, TotalPay, TotalCount, Address, Email, MasterName, CreateTime) " +
                        "values (concat(@p0, @p4), @p1, @p2, @p3, '654321', '女', '1990-05-06', '2030-01-31 12:00:00', 88.5, '浙江', '杭州', '西湖', " +
                        "120.5, 300, 200, 4, '文三路1号', 'a@b.cn', '老店员', '2015-03-04 08:00:00')", c[0], c[1], c[2], c[3], Sfx);
            }
        }

        /// <summary>
        /// 每个测试之后删去复制进程序库的行
        /// </summary>
        public void Dispose()
        {
            // Cards are deleted before levels, in one command with two statements that share the
            // @p0 pattern.
            using (var conn = Open(Db))
                Exec(conn, "delete from memcard where CardId like @p0; delete from memlevel where LevelName like @p0", "%" + Sfx);
        }

        [Fact]
        public void Old_levels_and_cards_are_copied_with_new_level_guids()
        {
            // Level 9 is used by no card, and two cards point at level 7, so the copy must give
            // one old id the same Guid more than once.
            Source(new[] { new object[] { 3, "金卡" }, new object[] { 7, "银卡" }, new object[] { 9, "普通" } },
                new[] { new object[] { "M001", "张三", "13800000001", 7 }, new object[] { "M002", "李四", "13800000002", 3 }, new object[] { "M003", "王五", "13800000003", 7 } });

            // M003 loses Birthday, PassDate and Point to check how missing values travel: the
            // dates are expected to stay null and Point to arrive as 0.
            using (var conn = Open("BrisaTec_Db111"))
                Exec(conn, "update memcard set Birthday = null, PassDate = null, Point = null where CardId = concat('M003', @p0)", Sfx);
            new Nop.Data.Tests.MoveData().SetUp();

            var levels = new Dictionary<string, Guid>();
            foreach (DataRow r in Query("select Id, LevelName from memlevel where LevelName like @p0").Rows)
                levels.Add((string)r["LevelName"], Guid.Parse(r["Id"].ToString()));
            Assert.Equal(new[] { "普通", "金卡", "银卡" }.Select(n => n + Sfx), new SortedSet<string>(levels.Keys));
            // Three distinct Guids: every old level, the unused 9 included, gets its own new key.
            Assert.Equal(3, new HashSet<Guid>(levels.Values).Count);

            var cards = Query("select * from memcard where CardId like @p0 order by CardId");
            Assert.Equal(3, cards.Rows.Count);
            // Expected names follow the old ids: M001 and M003 had 7, which was 银卡, and M002 had
            // 3, which was 金卡.
            var expect = new[] { new[] { "M001", "张三", "13800000001", "银卡" }, new[] { "M002", "李四", "13800000002", "金卡" }, new[] { "M003", "王五", "13800000003", "银卡" } };
            for (int i = 0; i < 3; i++)
            {
                var r = cards.Rows[i];
                Assert.Equal(expect[i][0] + Sfx, r["CardId"]);
                Assert.Equal(expect[i][1], r["CardName"]);
                Assert.Equal(expect[i][2], r["Mobile"]);
                // The card's Level must be the Guid given to its old level, looked up by suffixed
                // name in the map built above.
                Assert.Equal(levels[expect[i][3] + Sfx], Guid.Parse(r["Level"].ToString()));
                Assert.Equal("654321", r["PassWord"]);
                Assert.Equal("女", r["Sex"]);
                Assert.Equal(i == 2 ? DBNull.Value : (object)new DateTime(1990, 5, 6), r["Birthday"]);
                Assert.Equal(i == 2 ? DBNull.Value : (object)new DateTime(2030, 1, 31, 12, 0, 0), r["PassDate"]);
                // For M003 (i == 2) the null Point is expected as 0, while its two dates stay
                // DBNull.
                Assert.Equal(i == 2 ? 0m : 88.5m, Convert.ToDecimal(r["Point"]));
                Assert.Equal(new[] { "浙江", "杭州", "西湖" }, new[] { r["Province"], r["City"], r["Area"] });
                Assert.Equal(new[] { 120.5m, 300m, 200m, 4m }, new[] { "Money", "TotalBuy", "TotalPay", "TotalCount" }.Select(c => Convert.ToDecimal(r[c])));
                Assert.Equal(new object[] { "文三路1号", "a@b.cn", "老店员", new DateTime(2015, 3, 4, 8, 0, 0) }, new[] { r["Address"], r["Email"], r["MasterName"], r["CreateTime"] });
            }
            // 运行中的站点列出复制来的卡
            var listed = Newtonsoft.Json.Linq.JToken.Parse(Site.Admin().GetText("/Member/Member/Index?ps=10&sk=0&CardName=undefined&CardId=M001" + Sfx))["rows"].Single();
            // The admin member list, filtered by M001's number, returns one row with the same
            // Guid, so the running site reads the copied data.
            Assert.Equal(levels["银卡" + Sfx], Guid.Parse((string)listed["Level"]));
        }

        [Fact]
        public void Card_whose_level_has_no_source_row_stops_the_copy_after_earlier_rows()
        {
            // N002 points at level 5, which has no source row; N001 comes before it and N003 after
            // it.
            Source(new[] { new object[] { 1, "金卡" } },
                new[] { new object[] { "N001", "赵六", "13900000001", 1 }, new object[] { "N002", "钱七", "13900000002", 5 }, new object[] { "N003", "孙八", "13900000003", 1 } });

            // The missing level surfaces from SetUp as KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => new Nop.Data.Tests.MoveData().SetUp());

            var levels = Query("select LevelName from memlevel where LevelName like @p0");
            // What was written before the failure stays: the level and N001 are in the program
            // database, while N002 and N003 are not.
            Assert.Equal(1, levels.Rows.Count);
            Assert.Equal("金卡" + Sfx, levels.Rows[0][0]);
            var cards = Query("select CardId from memcard where CardId like @p0");
            Assert.Equal(1, cards.Rows.Count);
            Assert.Equal("N001" + Sfx, cards.Rows[0][0]);
        }
    }
}
