/*
 * ReportData is a class fixture: xUnit builds it once for ReportTests. Its constructor uses the
 * site's own actions to create one member and four goods, plus orders, a top-up, a return, an
 * exchange, a package purchase and counted-service credits, all named with a random suffix. Each
 * test queries a report action through R and narrows the rows to this member with My. It then
 * posts them back to an export through Export or JsonExport and reads the produced .xls with
 * Sheet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 报表的数据，全部由程序自己的业务经 HTTP 写入：会员、充值、商品、结账（商品/充次/计时）、用次、快速消费、退货、
    /// 积分兑换、套餐购买、充次（SavePay）、挂单。结账之间相隔一秒（单号只精确到秒）
    /// </summary>
    public class ReportData
    {
        public readonly Site S = Site.Admin();
        /// <summary>
        /// Sfx ends every name created here; the other fields are filled by the constructor and
        /// read by the tests.
        /// </summary>
        public readonly string Sfx = Guid.NewGuid().ToString("N").Substring(0, 8), Card, Name, MemId, G1, G2, G3, G4, BillA, BillB, BillQ, BillH, Code3;
        /// <summary>
        /// Today, yesterday and tomorrow as yyyy-MM-dd, fixed once when the type is first used.
        /// </summary>
        public static readonly string T = Day(0), Y = Day(-1), Tm = Day(1);
        static string Day(int d) { return DateTime.Today.AddDays(d).ToString("yyyy-MM-dd"); }

        public ReportData()
        {
            Card = "RP" + Sfx; Name = "报表" + Sfx;
            // The level gives 1 for both percentages.
            S.Post("/Member/MemberLevel/Save", Q("memLevel.LevelName=" + Sfx + "&memLevel.DiscountPercent=1&memLevel.BuyPercent=1"));
            var level = S.Post("/Member/MemberLevel/Index", "ps", "1", "sk", "0")["data"].First(l => (string)l["LevelName"] == Sfx)["Id"];
            // acctno in the answer is the new member's Id.
            MemId = (string)S.Post("/Member/Member/Save", Q("memCard.CardId=" + Card + "&memCard.CardName=" + Name + "&memCard.Mobile=13900000000&memCard.Level=" + level))["acctno"];
            // Top-up of 500 with 30 points.
            S.Post("/Member/Member/SaveMoney", Q("memCard.Id=" + MemId + "&SumMoney=500&AddPoint=30&ChangeInfo=充值" + Sfx));
            // Price is type × 10, so G1 is 10, G2 and G4 are 20 and G3 is 30; each item starts
            // with 100 in stock.
            G1 = Goods("商品", 1, 6); G2 = Goods("充次", 2, 0); G3 = Goods("计时", 3, 0); G4 = Goods("次卡", 2, 0);
            // BillA has cash 100 on a total of 110 with 10 points. Its lines are G1 type 1 (20, 2
            // points, count 2), G2 type 2 (30, 3 points, count 3) and G3 type 3 (40, 4 points,
            // count 1).
            BillA = Buy(1, 100, 110, 10, G1, 1, 20, 2, 2, G2, 2, 30, 3, 3, G3, 3, 40, 4, 1);
            // BillB is one line of G2 as type 4, paying nothing.
            BillB = Buy(1, 0, 0, 0, G2, 4, 0, 0, 1);
            // BillQ is a quick sale of 50 reduced to 45, paid in cash, with 5 points and no goods
            // lines.
            BillQ = (string)S.Post("/Report/OrderLog/Save", Q("good.Id=" + MemId + "&good.CardId=" + Card + "&good.CardName=" + Name +
                "&TotalMoney=50&DiscountMoney=45&ActivityMoney=0&ActivityPoint=0&Cash=45&PayUnion=0&TotalPoint=5&TotalRemark=快速"))["BillCode"];
            // Waits so the next bill gets a different code.
            Thread.Sleep(1100);
            var linesA = S.Post("/Report/OrderLog/GetByBillCode", "name", BillA)["all"];
            // The type-3 line's GoodsCode is kept for the time-count reports.
            Code3 = (string)linesA.First(l => (int)l["GoodsType"] == 3)["GoodsCode"];
            // Returns one of BillA's two G1 units, with 1 point.
            S.Post("/Report/OrderLog/SaveReturn", Q("MemId=" + MemId + "&SumPoint=1&ids=" + linesA.First(l => (int)l["GoodsType"] == 1)["Id"] + "&goodId=" + G1 + "&counts=1&passDateChange=退货"));
            // Exchanges 10 points for 1 at proportion 10.
            S.Post("/Report/OrderLog/SaveMoneyPoint", Q("mpl.MemId=" + MemId + "&mpl.CardId=" + Card + "&mpl.CardName=" + Name +
                "&mpl.ChangePoint=10&mpl.ChangeMoney=1&mpl.Proportion=10&mpl.ChangeInfo=兑换&mpl.CreateTime=" + DateTime.Now.ToString("s")));
            S.Post("/Product/GoodsInfo/SavePackage", Q("Package.PackageName=套餐" + Sfx + "&Package.Money=88&Package.Point=8&Package.Count=10&Package.IsEnable=1" +
                "&list[0].GoodsId=" + G2 + "&list[0].GoodsType=2&list[0].Count=5"));
            // The package's Id is found by its suffixed name in a 1000-row page.
            var pack = S.Post("/Product/GoodsInfo/PackageIndex", "ps", "1000", "sk", "0")["Datas"].First(p => (string)p["PackageName"] == "套餐" + Sfx)["Id"];
            S.Post("/Product/GoodsInfo/PackageBuy", Q("gpLog.MemId=" + MemId + "&gpLog.MemName=" + Name + "&Cash=0&PackageId=" + pack));
            // SavePay answers 1 after crediting 4 uses of G2 and 2 of G4 for 120.
            Assert.Equal(1, (int)S.Post("/Report/PayCountLog/SavePay", Q("memCard.Id=" + MemId + "&PassDateChange=充次" + Sfx + "&ids=" + G2 + "&counts=4&ids=" + G4 + "&counts=2&SumMoney=120")));
            // BillH is held (resting 0) rather than paid: G1 count 1 and G3 count 1, total 30.
            BillH = Buy(0, 30, 30, 0, G1, 1, 10, 1, 1, G3, 3, 20, 2, 1);
        }

        string Goods(string name, int type, int xprice)
        {
            return (string)S.Post("/Product/GoodsInfo/Save", Q("good.GoodsName=" + name + Sfx + "&good.GoodsType=" + type + "&good.Price=" + type * 10 +
                "&good.XPrice=" + xprice + "&good.Count=100&good.IsPoint=1&good.PriceUnit=1&good.PriceNum=2"));
        }

        /// <summary>结账（resting 1）或挂单（0）；lines 为 商品id, 行类型, 折后金额, 积分, 数量 的重复</summary>
        string Buy(int resting, int money, int sum, int point, params object[] lines)
        {
            // Cash and ZheMoney both take money, and SumMoney takes sum.
            var f = "memCard.Id=" + MemId + "&memCard.CardId=" + Card + "&memCard.CardName=" + Name + "&IsResting=" + resting + "&ActivityPoint=0&ActivityMoney=0&Cash=" + money +
                "&PayUnion=0&ZheMoney=" + money + "&SumPoint=" + point + "&SumMoney=" + sum + "&passDateChange=结账";
            for (int i = 0; i < lines.Length; i++)
                f += "&" + "ids GoodsType ZheList PointList counts".Split(' ')[i % 5] + "=" + lines[i] + (i % 5 == 0 ? "&startTime=" + T + " 09:00&endTime=" + T + " 11:00" : "");
            var bill = (string)S.Post("/Report/OrderLog/SaveGoodsBuy", Q(f))["BillCode"];
            Thread.Sleep(1100);
            return bill;
        }

        /// <summary>"a=1&amp;b=2" 写成的表单（值里没有 &amp; 与 =）</summary>
        public static string[] Q(string form)
        {
            // An empty form must give no fields, since splitting "" would yield one empty name
            // with no value.
            return form == "" ? new string[0] : form.Split('&').SelectMany(p => p.Split('=')).ToArray();
        }

        /// <summary>
        /// A leading &amp; is trimmed so forms built as "&amp;x=…" still split into pairs; the
        /// token at key is taken as a JArray.
        /// </summary>
        public JArray R(string path, string key, string form = "") { return (JArray)S.Post("/Report/" + path, Q(form.TrimStart('&'))).SelectToken(key); }

        public List<JToken> My(JArray rows, string prop = "CardId", string value = null)
        {
            // Keeps rows whose prop equals value, which defaults to the member's card number.
            return rows.Where(r => (string)r[prop] == (value ?? Card)).ToList();
        }

        /// <summary>导出返回的文件名在 /uploads/ 下；读回 .xls 各行各格的文字，数字统一写法（10.00 即 10）</summary>
        public List<string[]> Xls(string file)
        {
            var r = S.Get("/uploads/" + file);
            Assert.Equal(200, (int)r.StatusCode);
            return Sheet(r.Content.ReadAsStreamAsync().Result);
        }

        public static List<string[]> Sheet(System.IO.Stream xls)
        {
            var sheet = new HSSFWorkbook(xls).GetSheetAt(0);
            decimal d;
            // Reads rows 0 to LastRowNum. A cell whose text parses as an invariant number is
            // rewritten with at most four decimals and no trailing zeros, so 110.00 becomes 110
            // and 12.50 becomes 12.5.
            return Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i).Cells.Select(c => decimal.TryParse(c.ToString(),
                NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d.ToString("0.####") : c.ToString()).ToArray()).ToList();
        }

        /// <summary>把查询结果按 MVC 列表绑定的表单名 prefix[i].Name 交回导出，读回 .xls</summary>
        public List<string[]> Export(string path, string prefix, IEnumerable<JToken> rows)
        {
            var f = new List<string>();
            int i = 0;
            foreach (JObject r in rows)
            {
                // Only non-null scalar properties are posted, so nested objects and arrays are
                // left out; dates are turned to local time in the sortable format.
                foreach (var p in r.Properties().Where(p => p.Value is JValue && p.Value.Type != JTokenType.Null))
                    f.AddRange(new[] { prefix + "[" + i + "]." + p.Name, p.Value.Type == JTokenType.Date ? ((DateTime)p.Value).ToLocalTime().ToString("s") : (string)p.Value });
                // i is the list index the MVC binder reads from each field name, so it rises once
                // per row.
                i++;
            }
            return Xls(S.PostText("/Report/" + path, f.ToArray()));
        }

        /// <summary>第一个表单域是 JSON（其 jsdt 又是 JSON）的导出，日期用 JavaScriptSerializer 的写法；读回 .xls</summary>
        public List<string[]> JsonExport(string path, object rows, int tp = 0, string key = "jsdt")
        {
            var set = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };
            // Dates in rows come out as \/Date(…)\/ strings. The serialized rows sit as a string
            // inside the body, which is posted as the single field d, with start and end set to
            // today and GoodsType 1.
            var body = new JObject { ["json"] = "", ["tp"] = tp, ["GoodsType"] = 1, ["start"] = T, ["end"] = T, [key] = JsonConvert.SerializeObject(rows, set) };
            return Xls(S.PostText("/Report/" + path, "d", JsonConvert.SerializeObject(body, set)));
        }
    }

    public class ReportTests : IClassFixture<ReportData>
    {
        readonly ReportData D;
        readonly string T = ReportData.T, Y = ReportData.Y, Card, Name, Sfx;
        public ReportTests(ReportData d) { D = d; Card = d.Card; Name = d.Name; Sfx = d.Sfx; }

        /// <summary>
        /// The header's first cell followed by a data row from skip on, so one assertion checks
        /// both: Head(xls, 1, 1) gives xls[0][0], xls[1][1], xls[1][2] and so on.
        /// </summary>
        static string[] Head(List<string[]> xls, int row, int skip = 0) { return new[] { xls[0][0] }.Concat(xls[row].Skip(skip)).ToArray(); }

        [Fact]
        public void Order_log_pages_searches_by_date_comparator_type_and_sort_lists_lines_and_exports()
        {
            // With ps=1 the order log page holds one row.
            Assert.Single(D.R("OrderLog/Index", "datas", "ps=1&sk=0"));
            Func<string, JArray> find = f => D.R("OrderLog/GetAllPointLogss", "points", "cardId=" + Card + "&orderdesc=false&orderName=TotalMoney&ps=50&sk=0" + f);
            var all = find("&start=" + T + "&end=" + T);
            // This member's orders today, sorted by TotalMoney ascending: BillB 0, BillH 30, BillQ
            // 50, BillA 110.
            Assert.Equal(new[] { 0m, 30m, 50m, 110m }, all.Select(r => (decimal)r["TotalMoney"]));
            Assert.Empty(find("&end=" + Y));
            // With these four totals and the bound 50, sel 0 to 4 must return 1, 2, 1, 2 and 3
            // orders.
            Assert.Equal(new[] { 1, 2, 1, 2, 3 }, Enumerable.Range(0, 5).Select(s => find("&TotalMoney=50&sel=" + s).Count));
            // OrderType 1 leaves only the quick sale.
            Assert.Equal(D.BillQ, (string)find("&OrderType=1").Single()["BillCode"]);
            Assert.Single(D.My(D.R("OrderLog/GetByOrderType", "datas", "sk=0&ps=100&OrderType=1"), "BillCode", D.BillQ));
            Assert.Equal(3, D.R("OrderLog/GetByBillCode", "all", "name=" + D.BillA).Count);
            var lines = D.R("OrderLog/GetAllDatas", "all", "ps=50&sk=0&orderdesc=true&orderName=&GoodsType=1&ids=" + D.BillA + "&ids=" + D.BillH);
            // Number 2 is BillA's G1 line and 1 is BillH's.
            Assert.Equal(new[] { 1, 2 }, lines.Select(r => (int)r["Number"]).OrderBy(n => n));  // orderName 为空：不排序

            var xls = D.Export("OrderLog/Output", "point", all);
            Assert.Equal(new[] { "订单号", "会员卡号", "会员名称", "消费金额", "折扣后金额", "赠送积分", "现金支付", "备注", "操作时间", "操作员" }, xls[0]);
            // The export keeps the posted order, which is the ascending TotalMoney order above.
            Assert.Equal(new[] { D.BillB, D.BillH, D.BillQ, D.BillA }, xls.Skip(1).Select(r => r[0]));
            // BillA's row shows total 110, 100 after discount, 10 points, cash 100 and remark 结账.
            Assert.Equal(new[] { D.BillA, Card, Name, "110", "100", "10", "100", "结账" }, xls[4].Take(8));
        }

        [Fact]
        public void Member_ranking_and_goods_sales_sum_paid_orders_sort_and_export()
        {
            var q = "ps=1000&sk=0&mstart=" + T + "&mend=" + T;
            var mem = D.R("OrderLog/MemGetCurrent", "datas", q + "&orderdesc=true&orderName=SumMoney");
            Assert.Equal(mem.Select(r => (decimal)r["SumMoney"]).OrderByDescending(x => x), mem.Select(r => (decimal)r["SumMoney"]));
            var me = D.My(mem).Single();
            // Count 7 and SumMoney 160 come from paid orders only: BillA's 2 + 3 + 1 = 6 units and
            // 110, BillB's 1 unit and 0, and BillQ's 50. Held BillH is left out.
            Assert.Equal("7|160", (decimal)me["Count"] + "|" + (decimal)me["SumMoney"]);
            var goods = D.R("OrderLog/GoodsGetCurrent", "datas", q + "&orderdesc=false&orderName=Count");
            Assert.Equal(goods.Select(r => (int)r["Count"]).OrderBy(x => x), goods.Select(r => (int)r["Count"]));
            // Takes this item's row and joins its values from the third property on, read as
            // decimals.
            Func<string, string> sale = n => string.Join("|", D.My(goods, "GoodsName", n + Sfx).Single().Skip(2).Select(v => (decimal)((JProperty)v).Value));
            Assert.Equal(new[] { "2|10|2", "4|30|30", "1|40|30" }, new[] { sale("商品"), sale("充次"), sale("计时") });

            Assert.Equal(new[] { new[] { "会员卡号", "会员姓名", "消费产品总数", "消费总金额" }, new[] { Card, Name, "7", "160" } }, D.Export("OrderLog/MemOutput", "point", new[] { me }));
            // Head with skip 1 drops the first data cell.
            Assert.Equal(new[] { "产品编号", "商品" + Sfx, "2", "10", "2" }, Head(D.Export("OrderLog/GoodsOutput", "point", D.My(goods, "GoodsName", "商品" + Sfx)), 1, 1));
        }

        [Fact]
        public void Dashboard_lists_paid_orders_top_ups_new_members_per_level_and_sums_per_goods_type()
        {
            // From today to tomorrow.
            var r = D.S.Post("/Report/OrderLog/ComprehensiveLog", "start", T, "end", ReportData.Tm);
            // Paid orders BillA, BillB and BillQ are listed; held BillH is not.
            Assert.Equal(new[] { D.BillA, D.BillB, D.BillQ }.OrderBy(b => b), D.My((JArray)r["_ol"]).Select(o => (string)o["BillCode"]).OrderBy(b => b));
            Assert.Single(D.My((JArray)r["_ps"]));
            var level = (string)D.My((JArray)r["_ms"]).Single()["Level"];
            // The new level's group counts one member, this one.
            Assert.Equal("1", (string)r["_memgroups"].Single(g => (string)g[0] == level)[1]);
            // A group for line type 4 exists, which BillB's line carries.
            Assert.Contains(r["_olgroups"], g => (string)g[0] == "4");
        }

        [Fact]
        public void Lines_by_goods_type_filter_compare_sort_and_export()
        {
            Func<string, JArray> find = f => D.R("PayCountLog/GetConditions", "rows", "CardId=" + Card + "&orderdesc=true&orderName=Number&ps=50&sk=0&start=" + T + "&end=" + T + f);
            var goods = find("&GoodsType=1");
            // Two type-1 lines, sorted by Number descending.
            Assert.Equal(new[] { 2, 1 }, goods.Select(r => (int)r["Number"]));
            Assert.Equal(7, find("&GoodsType=0").Count);
            // The quick sale at 50 has no goods line, so its GoodsType is null.
            Assert.Equal(JTokenType.Null, find("&GoodsType=0&TotalMoney=50&sel=2").Single()["GoodsType"].Type);
            Assert.Empty(find("&GoodsType=1&TotalMoney=110&sel=0"));
            // Under sel 0, a bound of exactly 110 leaves the 110 line out, while 109.5 lets it in.
            Assert.Single(find("&GoodsType=1&TotalMoney=109.5&sel=0"));
            var xls = D.JsonExport("OrderLog/OutputPayCount", goods);
            Assert.Equal(new[] { "会员卡号", Card, Name, "2", "商品" + Sfx, "110" }, Head(xls, 1).Take(6));
            // Header plus the two lines.
            Assert.Equal(3, xls.Count);
        }

        [Fact]
        public void Time_count_package_and_held_order_statistics_and_exports()
        {
            var q = "ps=1000&sk=0&orderdesc=true&orderName=CreateTime&start=" + T + "&end=" + T;
            // G3 appears only in BillA and BillH, so its code finds those two timed lines.
            var time = D.My(D.R("OrderLog/SelectAllquery", "zuhe", q + "&GoodsCode=" + D.Code3), "CardName", Name);
            Assert.Equal(2, time.Count);
            Assert.Equal(2, D.My(D.R("OrderLog/SelectAllquery", "zuhe", q + "&GoodsCode=" + D.Code3 + "&DiscountPrice=1&sel=0"), "CardName", Name).Count);
            Assert.Equal(new[] { "商品编号", D.Code3, Name, "计时" + Sfx, "0", "30", "1", "2" }, Head(D.JsonExport("OrderLog/OutputChongCi", time), 1).Take(8));

            var uses = D.My(D.R("OrderLog/SelectAllqueryJiCi", "zuhe", q), "CardName", Name);
            // The single use of a counted service is BillB's line: number 1 of G2.
            Assert.Equal(D.BillB + "|1|充次" + Sfx, uses.Single()["BillCode"] + "|" + uses[0]["Number"] + "|" + uses[0]["GoodsName"]);
            Assert.Equal(new[] { "订单号", D.BillB }, Head(D.JsonExport("OrderLog/OutputJiCi", uses), 1).Take(2));

            // PurchasePrice 88 matches the package price.
            var packs = D.My(D.R("OrderLog/SelectAllqueryPack", "zuhe", q + "&PurchasePrice=88"), "PackageName", "套餐" + Sfx);
            Assert.Equal(Card, (string)packs.Single()["CardId"]);
            Assert.Equal(new[] { "订单号", Name, "套餐" + Sfx }, Head(D.JsonExport("OrderLog/OutputPack", packs), 1, 2).Take(3));

            q = "ps=1000&sk=0&start=" + T + "&end=" + T + "&PurchasePrice=5&sel=";
            // BillH's G1 line, with discounted price 10, passes under sel 0 with bound 5 and fails
            // under sel 1.
            var held = D.My(D.R("OrderLog/SelectAllqueryGuadan", "zuhe", q + "0"), "CardName", Name);
            Assert.Equal(D.BillH + "|1|商品" + Sfx + "|10", held.Single()["BillCode"] + "|" + held[0]["GoodsType"] + "|" + held[0]["GoodsName"] + "|" + (decimal)held[0]["DiscountPrice"]);
            Assert.Empty(D.My(D.R("OrderLog/SelectAllqueryGuadan", "zuhe", q + "1"), "CardName", Name));
            var heldTime = D.My(D.R("OrderLog/SelectAllqueryGuadanJishi", "zuhe", q + "&GoodsCode=" + D.Code3), "CardName", Name);
            Assert.Equal(D.BillH + "|30|20", heldTime.Single()["BillCode"] + "|" + (decimal)heldTime[0]["DiscountPrice"] + "|" + (decimal)heldTime[0]["TotalMoney"]);
            // tp 1 and tp 2 give exports with different first header cells.
            Assert.Equal(new[] { "商品类型", "1", D.BillH }, Head(D.JsonExport("OrderLog/OutputGuadan", held, 1), 1).Take(3));
            Assert.Equal(new[] { "订单号", "1", "30", "20" }, Head(D.JsonExport("OrderLog/OutputGuadan", heldTime, 2), 1, 6));
        }

        [Fact]
        public void Returns_and_points_exchange_history_filter_and_export()
        {
            var q = "sk=0&ps=50&orderdesc=true&orderName=CreateTime&start=" + T + "&end=" + T + "&BatchCode=" + D.BillA + "&PurTotalMoney=10&sel=";
            // The return from BillA is one G1 unit with remark 退货; it is found with PurTotalMoney
            // 10 under sel 2 but not under sel 0.
            var back = D.R("OrderLog/GetByOrderTypes", "purchases", q + "2");
            Assert.Equal("商品" + Sfx + "|1|退货", back.Single()["GoodsName"] + "|" + back[0]["Count"] + "|" + back[0]["Remark"]);
            Assert.Empty(D.R("OrderLog/GetByOrderTypes", "purchases", q + "0"));
            Assert.Equal(new[] { "会员姓名", Name, D.BillA, "商品" + Sfx, "1", "10" }, Head(D.Export("MoneyLog/OutputTuihuo", "point", back), 1).Take(6));

            q = "sk=0&ps=50&orderdesc=true&orderName=ChangeMoney&CreateTime=" + T + "&RevokeTime=" + ReportData.Tm + "&CardId=" + Card + "&TotalMoney=1&selectedr=";
            // The exchange of 10 points for 1, between today and tomorrow.
            var ex = D.R("OrderLog/GetMoneyPoint", "moneyPoint1", q + "2");
            Assert.Equal(10m, (decimal)ex.Single()["ChangePoint"]);
            Assert.Empty(D.R("OrderLog/GetMoneyPoint", "moneyPoint1", q + "0"));
            Assert.Equal(new[] { "会员Id", D.MemId, Card, Name, "10", "1", "10", "兑换" }, Head(D.Export("OrderLog/MoneyPointOutput", "moneyPoint", ex), 1).Take(8));
        }

        [Fact]
        public void Count_card_top_up_credits_balances_logs_searches_exports_and_deletes()
        {
            Assert.Single(D.R("PayCountLog/Index", "rows", "skip=0&top=1"));
            var bal = D.R("PayCountLog/IndexCardId", "rows", "ps=10&sk=0&id=" + Card);
            Func<string, JToken> of = g => bal.Single(r => (string)r["GoodsId"] == g);
            // G2 adds up to 3 from BillA + 5 from the package + 4 from SavePay = 12 credited, less
            // the 1 used by BillB = 11 left; G4 has only SavePay's 2.
            Assert.Equal(new[] { "12|11", "2|2" }, new[] { D.G2, D.G4 }.Select(g => of(g)["PayCount"] + "|" + of(g)["SurplusCount"]));
            Func<string, JArray> find = f => D.R("PayCountLog/GetData", "rows", "CardId=" + Card + "&ps=10&sk=0&start=" + T + f);
            var log = find("&end=" + T).Single();
            // One SavePay log: 4 + 2 = 6 uses for 120, with the posted remark.
            Assert.Equal("6|120|充次" + Sfx + "|超级管理员", (decimal)log["TotalNum"] + "|" + (decimal)log["TotalMoney"] + "|" + log["Remark"] + "|" + log["MasterName"]);
            // Against the 120 total, sel 0 to 4 are paired with bounds 100, 100, 120.0, 120 and
            // 119.5, giving 1, 0, 1, 1 and 0 rows.
            Assert.Equal(new[] { 1, 0, 1, 1, 0 }, new[] { "100", "100", "120.0", "120", "119.5" }.Select((money, sel) => find("&sel=" + sel + "&TotalMoney=" + money).Count));
            Assert.Empty(D.R("PayCountLog/GetData", "rows", "CardId=" + Card + "&end=" + Y));

            // This export is a GET whose body is the sheet itself.
            var xls = ReportData.Sheet(D.S.Get("/Report/PayCountLog/Output").Content.ReadAsStreamAsync().Result);
            Assert.Equal(new[] { "会员卡号", "会员名称", "会员数量", "充次金额", "充次时间", "备注", "操作员" }, xls[0]);
            Assert.Equal(new[] { Card, Name, "6", "120" }, xls.Single(r => r[0] == Card).Take(4));

            // Deleting G4's balance row answers 1 and leaves only G2's.
            Assert.Equal(1, (int)D.S.Post("/Report/PayCountLog/DeleteCustomer", "id", (string)of(D.G4)["Id"]));
            Assert.Single(D.R("PayCountLog/IndexCardId", "rows", "ps=10&sk=0&id=" + Card));
        }

        [Fact]
        public void Money_log_recharges_per_member_sums_and_exports()
        {
            Assert.NotEmpty(D.My(D.R("MoneyLog/Index", "rows")));
            var q = "ps=1000&sk=0&orderdesc=true&carid=" + Card + "&BillCode=&mstart=" + T;
            var rows = D.R("MoneyLog/GetCurrent", "rows", q + "&orderName=CreateTime&mend=" + T);
            Assert.Equal(500m, (decimal)rows.Single()["ChangeMoney"]);
            Assert.Empty(D.R("MoneyLog/GetCurrent", "rows", q + "&orderName=CreateTime&mend=" + Y));
            Assert.Equal(new[] { "单据号", Card, Name, "500", "充值" + Sfx }, Head(D.Export("MoneyLog/Output", "point", rows), 1, 1).Take(5));

            var per = D.My(D.R("MoneyLog/MoneyGetCurrent", "rows", q + "&orderName=SumMoney&mend=" + T));
            Assert.Equal(500m, (decimal)per.Single()["SumMoney"]);
            Assert.Equal(new[] { new[] { "会员卡号", "会员姓名", "充值总金额" }, new[] { Card, Name, "500" } }, D.Export("MoneyLog/MoneyOutput", "point", per));

            // Purchase data exists only in the posted JSON; this export reads it under jsdts
            // instead of jsdt.
            var buy = new { BatchCode = "P" + Sfx, Name = "供货商", GoodsName = "进货品", PurTotalMoney = 12.5, Number = 3, SupplierLink = "联系人", Remark = "备注", CreateTime = DateTime.UtcNow };
            Assert.Equal(new[] { "商品编号", "P" + Sfx, "供货商", "进货品", "12.5", "3", "联系人", "备注" }, Head(D.JsonExport("MoneyLog/OutputJinhuo", new[] { buy }, key: "jsdts"), 1).Take(8));
        }

        [Fact]
        public void Points_log_pages_searches_by_date_sorts_and_exports()
        {
            // ps=2 gives two rows.
            Assert.Equal(2, D.R("PointLog/Index", "rows", "ps=2&sk=0").Count);
            var q = "ps=50&sk=0&orderdesc=false&orderName=ChangePoint&carid=" + Card;
            var rows = D.R("PointLog/GetCurrent", "rows", q + "&start=" + T + "&end=" + T);
            // This member's point changes sorted ascending: 1, 5, 10, 10 and 30.
            Assert.Equal(new[] { 1m, 5m, 10m, 10m, 30m }, rows.Select(r => (decimal)r["ChangePoint"]));
            Assert.Empty(D.R("PointLog/GetCurrent", "rows", q + "&end=" + Y));
            var xls = D.Export("PointLog/Output", "point", rows);
            // The third column of the export holds ChangePoint.
            Assert.Equal(new[] { "会员卡号", "1", "5", "10", "10", "30" }, new[] { xls[0][0] }.Concat(xls.Skip(1).Select(r => r[2])));
            Assert.Equal(new[] { Card, Name }, xls[5].Take(2));
        }

        [Fact]
        public void Top_up_log_compares_amounts_and_exports()
        {
            var index = D.S.Post("/Report/PayLog/Index");
            Assert.True((int)index["total"] >= 1);
            Assert.Single(D.My((JArray)index["rows"]));
            var q = "CardId=" + Card + "&PayMoney=500&start=" + T + "&end=" + T + "&sel=";
            // One top-up of 500 against the bound 500: sel 0 to 4 give 0, 0, 1, 1 and 1 rows.
            Assert.Equal(new[] { 0, 0, 1, 1, 1 }, Enumerable.Range(0, 5).Select(s => D.R("PayLog/GetAllConditions", "rows", q + s).Count));
            // sel 0 with 499.5 finds it.
            Assert.Single(D.R("PayLog/GetAllConditions", "rows", "CardId=" + Card + "&PayMoney=499.5&sel=0"));
            Assert.Empty(D.R("PayLog/GetAllConditions", "rows", "CardId=" + Card + "&end=" + Y));
            var xls = D.Xls(D.S.PostText("/Report/PayLog/Output", ReportData.Q(q + "2")));
            Assert.Equal(new[] { "会员卡号", Card, Name, "500", "充值" + Sfx }, Head(xls, 1).Take(5));
            Assert.Equal(2, xls.Count);
            // With ps=1, page 0 holds the one match and page 1 holds nothing.
            Assert.Equal(new[] { 1, 0 }, new[] { 0, 1 }.Select(sk => D.R("PayLog/GetAllConditions", "rows", q + "2&ps=1&sk=" + sk).Count));
            // 导出全部符合条件的记录，不止 100 条
            var card = "PX" + Sfx;
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                // 101 top-ups of a separate card go straight into the database.
                db.Set<PayLog>().AddRange(Enumerable.Range(0, 101).Select(i => new PayLog { Id = Guid.NewGuid(), CardId = card, PayMoney = i, CreateTime = DateTime.Now }));
                db.SaveChanges();
                try
                {
                    // Header plus all 101 rows of that card.
                    Assert.Equal(102, D.Xls(D.S.PostText("/Report/PayLog/Output", "CardId", card)).Count);
                }
                finally
                {
                    // Removed in finally, so the extra rows go even when the assertion fails.
                    db.Set<PayLog>().RemoveRange(db.Set<PayLog>().Where(p => p.CardId == card));
                    db.SaveChanges();
                }
            }
        }

        [Fact]
        public void Member_churn_lists_members_by_last_purchase_and_exports()
        {
            Assert.Single(D.My(D.R("MemCardLoss/Index", "Data")));
            var q = "ps=1000&sk=0&LastBuy=";
            // With LastBuy tomorrow the member, who bought today, is listed; with yesterday they
            // are not.
            Assert.Single(D.My(D.R("MemCardLoss/GetAllLastBuy", "Data", q + ReportData.Tm)));
            Assert.Empty(D.My(D.R("MemCardLoss/GetAllLastBuy", "Data", q + Y)));
            var xls = D.Xls(D.S.PostText("/Report/MemCardLoss/Output", ReportData.Q(q + ReportData.Tm)));
            Assert.Equal(new[] { "会员卡号", Card, Name, "", "13900000000", "正常" }, new[] { xls[0][0] }.Concat(xls.Single(r => r[0] == Card).Take(5)));
        }
    }
}
