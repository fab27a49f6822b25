/*
 * Drives the goods, category, package, package-purchase and gift-exchange actions of the admin
 * site over HTTP, and checks results both in the answers and directly in the database. Go posts to
 * a GoodsInfo action with field names and values in turn, and Page adds paging. Goods, Member and
 * Package create fresh records whose names carry random parts, so tests sharing one database do
 * not match each other's rows. Db opens a new context for each read, so a test sees what the site
 * has just written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 商品、分类、套餐、套餐消费与礼品兑换（Product/GoodsInfo）
    /// </summary>
    public class ProductTests
    {
        readonly Site site = Site.Admin();

        /// <summary>
        /// Runs once before the class is first used, so the database initializer is set before Db
        /// builds any context.
        /// </summary>
        static ProductTests() { System.Data.Entity.Database.SetInitializer(new BrisaTecDbInitializer()); }
        /// <summary>
        /// Ten hex characters from a new Guid, appended to names and codes to keep them apart.
        /// </summary>
        static string U() => Guid.NewGuid().ToString("N").Substring(0, 10);
        /// <summary>
        /// A random goods type from 100000 to 999999, so a test's type is unlikely to be shared
        /// with other goods.
        /// </summary>
        static int Type() => 100000 + new Random().Next(900000);
        static bool Has(JToken list, Guid id) => list.Any(d => (Guid)d["Id"] == id);

        /// <summary>直接读库（每次新的上下文）</summary>
        static T Db<T>(Func<BrisaTecObjectContext, T> read)
        {
            // A fresh context per call, so the read is not answered from entities cached by an
            // earlier read.
            using (var ctx = new BrisaTecObjectContext(global::BrisaTec.Core.BrisaTec.GetConnStr()))
                return read(ctx);
        }

        JToken Go(string action, params string[] nv) => site.Post("/Product/GoodsInfo/" + action, nv);
        /// <summary>分页的查询：ps=50, sk=0</summary>
        JToken Page(string action, params string[] nv) => Go(action, new[] { "ps", "50", "sk", "0" }.Concat(nv).ToArray());
        JToken Get(Guid id) => Go("Get", "id", id.ToString());
        JToken Mem(Guid id) => site.Post("/Member/Member/CustomerById", "id", id.ToString());

        /// <summary>
        /// Saves a new item at price 12.5 and returns the Id that Save answers with; without a
        /// code, the item number is "N" plus ten random characters.
        /// </summary>
        Guid Goods(string name, int type, int count, int isGift = 0, string code = null) =>
            (Guid)Go("Save", "GoodsName", name, "NameCode", code ?? "N" + U(), "GoodsType", type.ToString(), "Count", count.ToString(), "Price", "12.5", "IsGift", isGift.ToString());

        /// <summary>
        /// The mobile is "139" plus the clock ticks modulo 100000000, at most 11 digits; acctno in
        /// the answer carries the new member's Id.
        /// </summary>
        Guid Member(decimal money, decimal point) => (Guid)site.Post("/Member/Member/Save", "CardId", "P" + U(), "CardName", "会员" + U(),
            "Mobile", "139" + DateTime.Now.Ticks % 100000000, "Money", money.ToString(), "Point", point.ToString())["acctno"];

        /// <summary>新套餐，lines 为 商品Id, 数量, 商品类型 …</summary>
        Guid Package(string name, int count, params object[] lines)
        {
            var form = new List<string> { "Package.PackageName", name, "Package.Money", "100", "Package.Point", "20", "Package.IsEnable", "1", "Package.Count", count.ToString() };
            for (int i = 0; i < lines.Length; i++)
                form.AddRange(new[] { "list[" + i / 3 + "]." + new[] { "GoodsId", "Count", "GoodsType" }[i % 3], lines[i].ToString() });
            // SavePackage answers "0" when it saves; the new Id is then found by name, which must
            // be unique for Single.
            Assert.Equal("0", (string)Go("SavePackage", form.ToArray()));
            return Db(c => c.Set<GoodsPackage>().Single(p => p.PackageName == name).Id);
        }

        [Fact]
        public void Goods_are_saved_edited_found_and_deleted()
        {
            var name = "商品" + U();
            var code = "NC" + U();
            var id = Goods(name, 1, 7, 0, code);
            Assert.Equal(7, (int)Get(id)["Count"]);
            // 修改：IsGift 不随表单改变
            Assert.Equal(id, (Guid)Go("Save", "Id", id.ToString(), "GoodsName", name, "NameCode", code, "GoodsType", "1", "Count", "9", "Price", "3", "IsGift", "1"));
            var g = Get(id);
            Assert.Equal(new[] { 9m, 3m, 0m }, new[] { "Count", "Price", "IsGift" }.Select(k => (decimal)g[k]));

            // Lookup by item number ignores case; an unknown number yields an empty body rather
            // than JSON.
            Assert.Equal(id, (Guid)Go("CustomerByCode", "NameCode", code.ToLower())["Id"]);
            Assert.Equal("", site.PostText("/Product/GoodsInfo/CustomerByCode", "NameCode", "无此货号" + U()));
            // GetByName matches on either the name or the item number.
            Assert.Equal(id, (Guid)Go("GetByName", "name", name).Single()["Id"]);
            Assert.Equal(id, (Guid)Go("GetByName", "name", code).Single()["Id"]);
            Assert.Equal(id, (Guid)Go("CustomerByGoods", "GoodsId", code, "GoodsName", name)["Datas"].Single()["Id"]);
            Assert.Contains((string)g["GoodsId"], Go("GetaAllGoodsID").Values<string>());
            Assert.True(Has(Page("Index")["Datas"], id));
            Assert.True(Has(Page("PackageByGoods")["Datas"], id));

            // Del answers 1 when it removed a row and 0 once the row is gone; Get then returns an
            // empty body.
            Assert.Equal(1, (int)Go("Del", "id", id.ToString()));
            Assert.Equal("", site.PostText("/Product/GoodsInfo/Get", "id", id.ToString()));
            Assert.Equal(0, (int)Go("Del", "id", id.ToString()));
        }

        [Fact]
        public void Indexs_pages_goods_of_one_type_and_counts_them_all()
        {
            var type = Type();
            // Ids are sorted so they can be compared with the paged results sorted the same way.
            var ids = Enumerable.Range(0, 3).Select(i => Goods("类型商品" + i, type, 1)).OrderBy(i => i).ToList();
            var first = Go("Indexs", "ps", "2", "sk", "0", "GoodsType", type.ToString());
            // With ps=2, sk=1 returns the third item instead of skipping just one, so sk counts
            // pages: page 0 holds two items, page 1 the last, together all three.
            var second = Go("Indexs", "ps", "2", "sk", "1", "GoodsType", type.ToString());
            Assert.Equal(new[] { 3, 3 }, new[] { (int)first["Total"], (int)second["Total"] });
            Assert.Equal(2, first["Datas"].Count());
            Assert.Equal(ids, first["Datas"].Concat(second["Datas"]).Select(d => (Guid)d["Id"]).OrderBy(i => i));
            // GoodsType -1 spans every type; with ps=1 the page has one row, while Total counts
            // all goods, at least these three.
            var all = Go("Indexs", "ps", "1", "sk", "0", "GoodsType", "-1");
            Assert.True((int)all["Total"] >= 3);
            Assert.Single(all["Datas"]);
            Assert.Equal(3, (int)Page("CustomerByGoodsType", "id", type.ToString())["Total"]);
        }

        [Fact]
        public void BatchInert_inserts_the_posted_goods()
        {
            var name = "批量" + U();
            // Two items share one random name, with counts 2 and 3, so the sum over that name is 5
            // only if both rows were inserted.
            var goods = new[] { 2, 3 }.Select(n => new GoodsInfo { Id = Guid.NewGuid(), GoodsName = name, GoodsId = "B" + U(), CreateTime = DateTime.Now, Count = n });
            site.PostText("/Product/GoodsInfo/BatchInert", "data", JsonConvert.SerializeObject(goods));
            Assert.Equal(5, Db(c => c.Set<GoodsInfo>().Where(g => g.GoodsName == name).Sum(g => g.Count)));
        }

        [Fact]
        public void Classes_and_attributes_are_listed()
        {
            var cls = new GoodsClass { Id = Guid.NewGuid(), ClassName = "分类" + U() };
            var attr = new GoodsAttr { Id = Guid.NewGuid(), GoodsId = Type() };
            Db(c => { c.Set<GoodsClass>().Add(cls); c.Set<GoodsAttr>().Add(attr); return c.SaveChanges(); });
            // GoodClass answers with a map from class Id to class name.
            Assert.Equal(cls.ClassName, (string)Go("GoodClass")["Datas"][cls.Id.ToString()]);
            Assert.True(Has(Go("GoodClassList")["Datas"], cls.Id));
            foreach (var action in new[] { "Indexatt", "Addgoodsatt" })
            {
                var r = Page(action, "id", attr.GoodsId.ToString());
                Assert.Equal(1, (int)r["Total"]);
                Assert.Equal(attr.Id, (Guid)r["Datas"][0]["Id"]);
                // Id 0 lists attributes of every goods Id, so the one just added makes the total
                // at least 1.
                Assert.True((int)Page(action, "id", "0")["Total"] >= 1);
            }
        }

        [Fact]
        public void Packages_are_saved_listed_edited_and_deleted()
        {
            var g1 = Goods("套餐品" + U(), 1, 10);
            var g2 = Goods("套餐服务" + U(), 2, 0);
            var name = "套餐" + U();
            // g1 once as type 1 and g2 twice as type 2, package count 5.
            var id = Package(name, 5, g1, 1, 1, g2, 2, 2);
            var r = Page("getByPackage", "id", id.ToString());
            Assert.Equal(name, (string)r["Cash"]["PackageName"]);
            Assert.Equal(new[] { g1, g2 }.OrderBy(i => i), r["Datas"].Select(d => (Guid)d["GoodsId"]).OrderBy(i => i));
            Assert.True(Has(Page("PackageIndex")["Datas"], id));
            Assert.True(Has(Page("PackageIsEnable")["Datas"], id));
            // 修改：明细整体替换；数量 0 的套餐不再可售
            Assert.Equal("0", (string)Go("SavePackage", "Package.Id", id.ToString(), "Package.PackageName", name, "Package.Money", "80",
                "Package.IsEnable", "1", "Package.Count", "0", "list[0].GoodsId", g2.ToString(), "list[0].Count", "3", "list[0].GoodsType", "2"));
            r = Page("getByPackage", "id", id.ToString());
            Assert.Equal(80m, (decimal)r["Cash"]["Money"]);
            Assert.Equal(g2, (Guid)r["Datas"].Single()["GoodsId"]);
            Assert.False(Has(Page("PackageIsEnable")["Datas"], id));
            // DelPack answers with the deleted Id; the package and all its lines must be gone.
            Assert.Equal(id.ToString(), (string)Go("DelPack", "Id", id.ToString()));
            Assert.Equal(0, Db(c => c.Set<GoodsPackageList>().Count(l => l.PackageId == id) + c.Set<GoodsPackage>().Count(p => p.Id == id)));
        }

        [Fact]
        public void PackageBuy_takes_stock_credits_counted_services_and_charges_the_member()
        {
            var stocked = Goods("库存品" + U(), 1, 6);
            var service = Goods("计次服务" + U(), 2, 0);
            // Each package takes 2 of the stocked item (type 1) and 3 uses of the service (type
            // 2), at price 100 and 20 points as set in Package.
            var pack = Package("套餐" + U(), 10, stocked, 2, 1, service, 3, 2);
            var mem = Member(500, 10);
            // PayCount and SurplusCount of the member's counted-service row; Single fails if a
            // purchase created a second row.
            Func<int[]> counted = () => Db(c => c.Set<PayCountList>().Where(p => p.MemId == mem && p.GoodsId == service).ToList()
                .Select(p => new[] { p.PayCount, p.SurplusCount }).Single());
            // One PackageId field per package, repeated when the same package is bought twice; an
            // empty answer means success.
            Func<string, string[], JToken> buy = (cash, packs) => Go("PackageBuy", new[] { "MemId", mem.ToString(), "MemName", "张三", "Cash", cash }
                .Concat(packs.SelectMany(p => new[] { "PackageId", p })).ToArray());
            // 一个套餐，库存足够：扣库存，计次服务记入新的一行，扣会员现金、加消费额与积分
            Assert.Empty(buy("100", new[] { pack.ToString() }));
            Assert.Equal(4, (int)Get(stocked)["Count"]);
            Func<decimal[]> money = () => new[] { "Money", "TotalBuy", "Point" }.Select(k => (decimal)Mem(mem)[k]).ToArray();
            // After one package with cash 100: money 500 − 100 = 400, total spend 100, points 10 +
            // 20 = 30; stock 6 − 2 = 4 and package count 10 − 1 = 9.
            Assert.Equal(new[] { 400m, 100m, 30m }, money());
            Assert.Equal(new[] { 3, 3 }, counted());
            Assert.Equal(9, Db(c => c.Set<GoodsPackage>().Find(pack).Count));
            // 一笔两个套餐：计次加到已有的行上，每个套餐一条消费记录，现金只扣一次
            Assert.Empty(buy("50", new[] { pack.ToString(), pack.ToString() }));
            // Two packages take 2 × 2 = 4 more, leaving 0; the service row grows from 3 to 3 + 2 ×
            // 3 = 9.
            Assert.Equal(0, (int)Get(stocked)["Count"]);
            Assert.Equal(new[] { 9, 9 }, counted());
            var logs = Db(c => c.Set<GoodsPackageLog>().Where(l => l.MemId == mem).ToList());
            Assert.Equal(3, logs.Count);
            Assert.All(logs, l => Assert.Equal(pack, l.PackageId));
            // Three logs: one from the first purchase and one per package in the second, each with
            // its own Id.
            Assert.Equal(3, logs.Select(l => l.Id).Distinct().Count());
            Assert.Equal(7, Db(c => c.Set<GoodsPackage>().Find(pack).Count));
            // Cash 50 is charged once (400 − 50 = 350), while spend and points rise per package:
            // 100 + 2 × 100 = 300 and 30 + 2 × 20 = 70.
            Assert.Equal(new[] { 350m, 300m, 70m }, money());
            // 库存不足：返回缺货商品名，不扣库存、不记账
            Assert.Equal(new[] { (string)Get(stocked)["GoodsName"] }, buy("100", new[] { pack.ToString() }).Values<string>());
            Assert.Equal(0, (int)Get(stocked)["Count"]);
            Assert.Equal(new[] { 9, 9 }, counted());
            Assert.Equal(3, Db(c => c.Set<GoodsPackageLog>().Count(l => l.MemId == mem)));
            Assert.Equal(new[] { 350m, 300m, 70m }, money());
            // 前一件够、后一件不够：前一件的库存也不扣
            var enough = Goods("够" + U(), 1, 5);
            var mixed = Package("套餐" + U(), 10, enough, 2, 1, stocked, 1, 1);
            // The stocked item has 0 but the package needs 1, so one name comes back; the other
            // item keeps its 5, so every line is checked before any stock is taken.
            Assert.Single(buy("0", new[] { mixed.ToString() }));
            Assert.Equal(5, (int)Get(enough)["Count"]);
            // 接连新建的商品编号各不相同
            Assert.NotEqual((string)Get(stocked)["GoodsId"], (string)Get(service)["GoodsId"]);
        }

        [Fact]
        public void Gifts_are_found_and_SaveGift_takes_points_and_stock_logs_and_sends_sms()
        {
            Sms.On();
            var type = Type();
            var name = "礼品" + U();
            var g1 = Goods(name, type, 10, 1);
            var g2 = Goods("礼品" + U(), 1, 5, 1);
            // g1 and plain share the random type, but only g1 is a gift; g2 is a gift of type 1.
            var plain = Goods("非礼品" + U(), type, 4, 0);
            // 礼品目录：按礼品标志、名称或编号、类型
            Assert.True(Has(Go("CustomerByGift", "id", "1")["Datas"], g1));
            // Name lookup ignores case: the upper-cased name still finds g1.
            Assert.Equal(g1, (Guid)Go("CustomerByGiftId", "id", name.ToUpper())["Datas"]["Id"]);
            var code = (string)Get(g1)["GoodsId"];  // 商品编号取自时钟，可能与别的商品相同
            var byCode = Go("CustomerByGiftId", "id", code)["Datas"];
            Assert.Equal(new[] { code, "1" }, new[] { (string)byCode["GoodsId"], (string)byCode["IsGift"] });
            // A name that belongs to a non-gift yields null Datas.
            Assert.Equal(JTokenType.Null, Go("CustomerByGiftId", "id", (string)Get(plain)["GoodsName"])["Datas"].Type);
            // Of the two items of the shared type, only the gift is listed.
            Assert.Equal(g1, (Guid)Page("CustomerByGoodsGift", "id", type.ToString())["Datas"].Single()["Id"]);
            var mem = Member(0, 100);
            var mobile = (string)Mem(mem)["Mobile"];
            var levelName = "礼品等级" + U();
            // MemberLevel/Save answers "1"; the level's Id is then read from the database by its
            // unique name.
            Assert.Equal("1", (string)site.Post("/Member/MemberLevel/Save", "LevelName", levelName));
            var level = Db(c => c.Set<MemLevel>().Single(l => l.LevelName == levelName).Id);
            JToken r;
            // The settings are set for the scope of the using statement. ids, counts and cpoint
            // are parallel lists, so g1 is 2 at 10 points and g2 is 1 at 15, giving 2 × 10 + 15 =
            // 35, which matches SumMoney.
            using (Settings.Set("IsSystemSms", "1", "IsSmsMemGiftExchange", "1", "IsSmsMemRelegation", "1"))
                r = Go("SaveGift", "memCard.Id", mem.ToString(), "PassDateChange", "备注", "SumMoney", "35", "MemberLevelId", level.ToString(),
                    "ids", g1.ToString(), "ids", g2.ToString(), "counts", "2", "counts", "1", "cpoint", "10", "cpoint", "15");
            // 100 − 35 = 65 points, both in the answer and on the member, who also moves to the
            // level passed in MemberLevelId.
            Assert.Equal(65m, (decimal)r["CardList"]["Point"]);
            Assert.Equal(65m, (decimal)Mem(mem)["Point"]);
            Assert.Equal(level, (Guid)Mem(mem)["Level"]);
            // Stock falls by the counts: 10 − 2 = 8 and 5 − 1 = 4.
            Assert.Equal(new[] { 8, 4 }, new[] { (int)Get(g1)["Count"], (int)Get(g2)["Count"] });
            var bill = (string)r["GiftBill"];
            var log = Db(c => c.Set<GiftLog>().Single(l => l.MemId == mem));
            // The gift log carries the bill code from the answer, the 35 points, and the
            // PassDateChange text as its remark.
            Assert.Equal(new object[] { bill, 35m, "备注" }, new object[] { log.BillCode, log.ExcPoint, log.Remark });
            var pl = Db(c => c.Set<PointLog>().Single(l => l.MemId == mem));
            // The point log records type 7, going from 100 by 35 to 65.
            Assert.Equal(new[] { 7m, 100m, 35m, 65m }, new[] { pl.PointType, pl.StartPoint, pl.ChangePoint, pl.EndPoint });
            // 每件礼品一行兑换明细
            var lines = Page("GetAllDatas", "bian", bill)["Datas"].Where(d => (Guid)d["GiftId"] == g1 || (Guid)d["GiftId"] == g2)
                .OrderBy(d => (decimal)d["GiftPoint"]).Select(d => (decimal)d["ExcNum"] + "/" + (decimal)d["GiftPoint"]);
            // This bill's lines for g1 and g2, sorted by points, read as count/points.
            Assert.Equal(new[] { "2/10", "1/15" }, lines);
            Assert.Equal("发送成功", (string)r["MassgerCode"]);
            // Outbox lines start with the mobile and a tab; both the level-change message and the
            // exchange message must be there.
            var outbox = File.ReadAllLines(Path.Combine(Site.Dir, "App_Data", "AppSms", "outbox.txt")).Where(l => l.StartsWith(mobile + "\t")).ToList();
            Assert.Contains(outbox, l => l.Contains("您的新等级为" + levelName));
            Assert.Contains(outbox, l => l.Contains("礼品兑换成功，消费积分：35"));
            // 不花积分、不发短信：没有积分记录，只扣库存
            r = Go("SaveGift", "memCard.Id", mem.ToString(), "SumMoney", "0", "ids", g1.ToString(), "counts", "1", "cpoint", "0");
            // With SumMoney 0 and no settings scope, MassgerCode is empty and stock falls by 1; no
            // second point log appears, but a second gift log does.
            Assert.Equal("", (string)r["MassgerCode"]);
            Assert.Equal(7, (int)Get(g1)["Count"]);
            Assert.Equal(1, Db(c => c.Set<PointLog>().Count(l => l.MemId == mem)));
            Assert.Equal(2, Db(c => c.Set<GiftLog>().Count(l => l.MemId == mem)));
        }

        [Fact]
        public void OutputPayCount_writes_the_posted_rows_to_an_xls_file()
        {
            var keys = new[] { "BillCode", "CardId", "CardName", "GiftName", "ExcNum", "ExcPoint", "CreateTime", "MasterName" };
            var rows = new[] { new[] { "B1" + U(), "C1", "李四", "杯子", "2", "20", "2024-03-05 10:11:12", "超级管理员" },
                new[] { "B2" + U(), "C2", "王五", "毛巾", "1", "5", "2024-03-06 10:11:12", "店员" } };
            // Each row becomes an object keyed by the eight names, and the list is serialized
            // again as the jsdt string inside the data JSON, so the action receives JSON inside
            // JSON.
            var jsdt = JsonConvert.SerializeObject(rows.Select(r => Enumerable.Range(0, 8).ToDictionary(i => keys[i], i => r[i])));
            var file = site.PostText("/Product/GoodsInfo/OutputPayCount", "data", JsonConvert.SerializeObject(new { cardid = "", giftname = "", start = "", end = "", jsdt }));
            // The answer is the name of the file written under uploads in the site directory.
            Assert.EndsWith(".xls", file);
            using (var fs = File.OpenRead(Path.Combine(Site.Dir, "uploads", file)))
            {
                var sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                // LastRowNum is zero-based: 2 means a header row plus the two posted rows.
                Assert.Equal(2, sheet.LastRowNum);
                Func<int, int, string> cell = (y, x) => sheet.GetRow(y).GetCell(x).StringCellValue;
                Assert.Equal(new[] { "兑换单号", "会员卡号", "会员名称", "礼品名称", "兑换数量", "消费积分", "兑换时间", "操作员编号" }, Enumerable.Range(0, 8).Select(x => cell(0, x)));
                for (int y = 1; y <= 2; y++)
                {
                    // Every column but the time is compared as text; the time (column 6) is
                    // compared after parsing, since the sheet may write it differently.
                    Assert.Equal(rows[y - 1].Where((v, x) => x != 6), Enumerable.Range(0, 8).Where(x => x != 6).Select(x => cell(y, x)));
                    Assert.Equal(DateTime.Parse(rows[y - 1][6]), DateTime.Parse(cell(y, 6)));
                }
            }
        }
    }
}
