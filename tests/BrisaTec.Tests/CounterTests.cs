/*
 * Exercises the OrderLog report actions over HTTP through the session from Site.Admin, then checks
 * their effects by reading the database directly: quick sales, goods sales that are held and then
 * paid, coupons, count cards, returns and point exchanges. Each test creates its own members and
 * goods with tick-based unique names, so tests do not read one another's rows. Sales go out
 * through Quick or Buy, which both pass through Order to keep each sale in its own second. Results
 * are read with Rows and Find, each on a fresh context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 收银：快速消费、商品消费与挂单、退货、积分兑换余额（Report/OrderLog）
    /// </summary>
    public class CounterTests
    {
        /// <summary>
        /// LevelId's initializer posts through S, so S has to stay declared above it, because
        /// static field initializers run in textual order.
        /// </summary>
        static readonly Site S = Site.Admin();
        /// <summary>
        /// Default level with a 0.9 discount, given to every member that NewMember creates; it
        /// shows up as the 0.9 LevelJg on discounted lines.
        /// </summary>
        static readonly Guid LevelId = NewLevel("0.9");
        const string OL = "/Report/OrderLog/";

        [Fact]
        public void Quick_sale_charges_stored_value_adds_points_changes_level_rewards_referrer_and_sends_sms()
        {
            Sms.On();
            var referrer = NewMember(100, 0);
            var m = NewMember(500, 0, referrer.Id);
            var level2 = NewLevel("1");
            // 请求里自带的参数字段不算数：推荐人不因它们得到奖励
            var other = NewMember(500, 0, referrer.Id);
            Quick(other, "", "RecommendBuy", "1", "RecommendConditions", "0", "RecommendType", "1", "Istuijiansongjifen", "1000");
            Assert.Equal(100m, Find<MemCard>(referrer.Id).Money);
            // 接连的两单单号不同
            Func<string> quick = () => (string)S.Post(OL + "Save", "Id", other.Id.ToString(), "CardId", other.CardId, "TotalMoney", "1", "DiscountMoney", "1",
                "ActivityMoney", "0", "ActivityPoint", "0", "Cash", "1", "PayUnion", "0", "TotalPoint", "0")["BillCode"];
            Assert.NotEqual(quick(), quick());
            string bill;
            // With these settings the referrer ends up 5 higher in stored value, matching the
            // Istuijiansongjifen value; MemberLevelId moves m to level2 during the same sale.
            using (Settings.Set("IsSystemSms", "1", "IsSmsMemRapidConsumption", "1",
                "RecommendBuy", "1", "RecommendConditions", "0", "RecommendFixed", "50", "RecommendType", "1", "Istuijiansongjifen", "5"))
                bill = (string)Quick(m, "", "MemberLevelId", level2.ToString())["BillCode"];
            var after = Find<MemCard>(m.Id);
            // From Quick's fixed form: 500 − (90 discounted − 10 cash) = 420 stored value and 9
            // points, while TotalBuy counts the undiscounted 100.
            Assert.Equal(new object[] { 420m, 9m, 100m, level2 }, new object[] { after.Money, after.Point, after.TotalBuy, after.Level });
            var ol = Rows<OrderLog>(o => o.MemId == m.Id).Single();
            Assert.Equal(new object[] { bill, 1, 1, 80m, 5m, referrer.Id }, new object[] { ol.BillCode, ol.OrderType, ol.IsResting, ol.PayMoney, ol.RecommendMoeny, ol.RecommendId });
            var money = Rows<MoneyLog>(x => x.MemId == m.Id).Single();
            // One money log for the 80 taken from stored value, with type 2; the point log below
            // records the 9 points with type 3.
            Assert.Equal(new[] { 500m, 80m, 420m, 2m }, new[] { money.StartMoney, money.ChangeMoney, money.EndMoney, money.PointType });
            var point = Rows<PointLog>(x => x.MemId == m.Id).Single();
            Assert.Equal(new[] { 0m, 9m, 9m, 3m }, new[] { point.StartPoint, point.ChangePoint, point.EndPoint, point.PointType });
            // 105 is the referrer's starting 100 plus 5 from this sale.
            Assert.Equal(105m, Find<MemCard>(referrer.Id).Money);
            // AppSmsClient appends each message to outbox.txt as mobile, text and time separated
            // by tabs, so the member's line starts with the mobile number.
            Assert.Contains(File.ReadAllLines(Path.Combine(Site.Dir, "App_Data", "AppSms", "outbox.txt")),
                l => l.StartsWith(m.Mobile) && l.Contains("快速消费成功！消费金额：100元"));
        }

        [Fact]
        public void Coupon_code_is_redeemed_once_and_only_when_the_order_is_paid()
        {
            var m = NewMember(500, 0);
            var name = "券" + DateTime.Now.Ticks;
            S.Post("/Sys/SysTemp/CouponsSave", "cName", name, "cType", "1", "cPreNum", "2", "cValid", "2099-01-01", "cContent", "{0}{1}");
            var cNo = (string)S.Post("/Sys/SysTemp/CouponsIndex", "ps", "1000", "sk", "0")["Rows"].Single(c => (string)c["cName"] == name)["cNo"];
            // Sending with ids, Mobile and name each given twice issues two codes of this coupon
            // to the same member.
            S.Post("/Sys/SysTemp/CouponsSendSave", "ids", m.Id.ToString(), "ids", m.Id.ToString(), "date", "1", "cNo", cNo,
                "Mobile", m.Mobile, "Mobile", m.Mobile, "name", m.CardName, "name", m.CardName);
            var mobile = m.Mobile;
            var codes = Rows<CouponsList>(c => c.cNo == cNo && c.cUser == mobile).Select(c => c.cCode).ToList();
            string first = codes[0], second = codes[1];
            var bill = (string)Quick(m, first)["BillCode"];
            // Reusing the first code on a second sale still charges 80 again (500 − 80 − 80 =
            // 340), but the code stays tied to the first bill with one use counted.
            Assert.Equal(340m, (decimal)Quick(m, first)["memberCard"]["Money"]);
            var used = Rows<CouponsList>(c => c.cCode == first).Single();
            Assert.Equal(new object[] { true, bill, 1 }, new object[] { used.cUseState, used.cOrderNo, Rows<Coupons>(c => c.cNo == cNo).Single().cUsedNum });

            var g = NewGoods(1, 10, 20, 0);
            // A held order (IsResting 0) leaves the second code unused; paying the same lines then
            // uses it.
            Buy(m, 0, new[] { Line.Of(g, 1, 1, 20) }, second);
            Assert.False(Rows<CouponsList>(c => c.cCode == second).Single().cUseState);
            Buy(m, 1, new[] { Line.Of(g, 1, 1, 20) }, second);
            Assert.True(Rows<CouponsList>(c => c.cCode == second).Single().cUseState);
            var coupon = Rows<Coupons>(c => c.cNo == cNo).Single();
            // Used, single-day and issued counts all reach 2 for the two codes.
            Assert.Equal(new[] { 2, 2, 2 }, new[] { coupon.cUsedNum, coupon.cSingledayUseNum, coupon.cIssuedNum });
        }

        [Fact]
        public void Hold_keeps_money_takes_stock_and_checkout_replaces_the_held_order()
        {
            var m = NewMember(500, 0);
            // Type 1 goods with stock 10, price 20, XPrice 8 and IsDiscount 1, so the member's 0.9
            // level gives 18 a unit.
            var g = NewGoods(1, 10, 20, 8, discount: 1);
            // Two units at 36 with 2 points, plus one timed (type 3) item at 30, make 66 due in
            // total.
            var lines = new[] { Line.Of(g, 1, 2, 36, 2), Line.Of(NewGoods(3, 0, 30, 0), 3, 1, 30) };
            var hold = Buy(m, 0, lines);
            Assert.Equal(500m, (decimal)hold["memberCard"]["Money"]);
            // Holding takes the 2 units from stock (10 → 8) without charging anything.
            Assert.Equal(8, Find<GoodsInfo>(g.Id).Count);
            var held = S.Post(OL + "selGoodsBuy", "MemId", m.Id.ToString());
            Assert.Equal(new[] { 1, 3 }, held.Select(d => (int)d["GoodsType"]).OrderBy(x => x));
            var timed = held.Single(d => (int)d["GoodsType"] == 3);
            // The timed line keeps PriceNum 60 and PriceUnit 1 from NewGoods, points at the held
            // bill and keeps its start time.
            Assert.Equal(new object[] { 30m, 60, 1m, (string)hold["BillCode"], false }, new object[] { (decimal)timed["DiscountPrice"],
                (int)timed["PriceNum"], (decimal)timed["PriceUnit"], (string)timed["OrderCode"], timed["StartTime"].Type == JTokenType.Null });

            var paid = Buy(m, 1, lines);
            // 500 − 66 = 434, 2 points from the first line, and 66 added to TotalBuy.
            Assert.Equal(new[] { 434m, 2m, 66m }, new[] { "Money", "Point", "TotalBuy" }.Select(k => (decimal)paid["memberCard"][k]));
            // Still 8, because checkout does not take the two held units from stock again, and
            // only one OrderLog remains after both steps.
            Assert.Equal(8, Find<GoodsInfo>(g.Id).Count);
            var ol = Rows<OrderLog>(o => o.MemId == m.Id).Single();
            // GoodsNum counts lines (2) and TotalNum counts units (2 + 1).
            Assert.Equal(new object[] { 1, 2, 3m, 66m, 2m }, new object[] { ol.IsResting, ol.GoodsNum, ol.TotalNum, ol.PayMoney, ol.TotalPoint });
            var line = Rows<OrderDetail>(d => d.OrderCode == ol.BillCode && d.GoodsId == g.Id).Single();
            Assert.Equal(new[] { 18m, 1m, 0.9m, 16.4m }, new[] { line.DiscountPrice, line.Point, line.LevelJg, line.Profit });
            // No held goods are left once the order is paid.
            Assert.Equal("", S.PostText(OL + "selGoodsBuy", "MemId", m.Id.ToString()));
        }

        [Fact]
        public void Held_order_is_cancelled_but_a_paid_one_is_not()
        {
            var m = NewMember(100, 0);
            var g = NewGoods(1, 5, 10, 0);
            // The hold goes through even though 101 lines at 10 make 1010, against a balance of
            // 100 and a stock of 0.
            var bill = (string)Buy(m, 0, Enumerable.Repeat(Line.Of(g, 1, 1, 10), 101).ToArray())["BillCode"];
            Assert.Equal(1, (int)S.Post(OL + "DelOrderLog", "id", bill));
            Assert.Empty(Rows<OrderLog>(o => o.MemId == m.Id));
            Assert.Equal(0, (int)S.Post(OL + "GetByBillCode", "name", bill)["totalCount"]);
            bill = (string)Buy(m, 1, new[] { Line.Of(g, 1, 1, 10) })["BillCode"];
            // A paid order is refused: DelOrderLog answers 0 and the order can still be found by
            // its bill code.
            Assert.Equal(0, (int)S.Post(OL + "DelOrderLog", "id", bill));
            Assert.Single(Rows<OrderLog>(o => o.MemId == m.Id));
            Assert.Equal(1, (int)S.Post(OL + "GetByBillCode", "name", bill)["totalCount"]);
        }

        [Fact]
        public void Count_card_top_up_adds_counts_and_a_use_line_takes_them()
        {
            var m = NewMember(1000, 0);
            var c = NewGoods(2, 0, 50, 0);
            // Type 2 is a count top-up: 3 counts for 150, kept as one PayCountList row with 3
            // bought and 3 left.
            Buy(m, 1, new[] { Line.Of(c, 2, 3, 150) });
            var row = Rows<PayCountList>(p => p.MemId == m.Id).Single();
            Assert.Equal(new[] { 3, 3 }, new[] { row.PayCount, row.SurplusCount });
            // tid and TypeCount are parallel lists; the TypeCount 4 entry maps to the member's
            // count row, while the TypeCount 3 entry gives null.
            var check = S.Post(OL + "payCountBl", "tid", c.Id.ToString(), "tid", c.Id.ToString(), "TypeCount", "4", "TypeCount", "3", "id", m.Id.ToString());
            Assert.Equal(new object[] { row.Id, JTokenType.Null }, new object[] { (Guid)check[0]["Id"], check[1].Type });
            // A use line (type 4) of 2 counts charges nothing, so money stays at 1000 − 150 = 850,
            // while counts left drop from 3 to 1.
            Assert.Equal(850m, (decimal)Buy(m, 1, new[] { Line.Of(c, 4, 2, 0) })["memberCard"]["Money"]);
            Assert.Equal(1, Find<PayCountList>(row.Id).SurplusCount);
            Buy(m, 1, new[] { Line.Of(c, 2, 2, 100) });
            row = Rows<PayCountList>(p => p.MemId == m.Id).Single();
            // A second top-up of 2 goes onto the same row: bought 3 + 2 = 5, left 1 + 2 = 3.
            Assert.Equal(new[] { 5, 3 }, new[] { row.PayCount, row.SurplusCount });
        }

        [Fact]
        public void Return_refunds_restocks_takes_back_counts_and_reverses_rewards_once()
        {
            var referrer = NewMember(0, 0);
            var m = NewMember(500, 0, referrer.Id);
            var g = NewGoods(1, 10, 20, 5);
            var c = NewGoods(2, 0, 50, 0);
            string bill;
            // The three lines total 40 + 100 + 30 = 170, and with RecommendType 0 and 0.1 the
            // referrer gets 170 × 0.1 = 17 points.
            using (Settings.Set("RecommendBuy", "1", "RecommendConditions", "1", "RecommendType", "0", "Istuijiansongjifen", "0.1"))
                bill = (string)Buy(m, 1, new[] { Line.Of(g, 1, 2, 40, 4), Line.Of(c, 2, 2, 100), Line.Of(NewGoods(3, 0, 30, 0), 3, 1, 30) }, "",
                    "ActivityMoney", "2", "ActivityPoint", "3")["BillCode"];
            Assert.Equal(17m, Find<MemCard>(referrer.Id).Point);
            // 10 in stock minus the 2 units sold.
            Assert.Equal(8, Find<GoodsInfo>(g.Id).Count);

            // The paid bill is found by card number, both with and without a start date of today.
            var found = S.Post(OL + "GetGoodsReturn", "sk", "0", "ps", "10", "CardId", m.CardId, "BillCode", "");
            Assert.Equal(bill, (string)found["registry"].Single()["BillCode"]);
            found = S.Post(OL + "GetGoodsReturn", "sk", "0", "ps", "10", "CardId", m.CardId, "BillCode", "", "start", DateTime.Today.ToString("yyyy-MM-dd"));
            Assert.Equal(bill, (string)found["registry"].Single()["BillCode"]);
            var ret = S.Post(OL + "GetByBillReturnCode", "name", bill);
            Assert.Equal(bill, (string)ret["rtName"]["BillCode"]);
            // The return view lists only the goods line and the count line, keyed by GoodsType;
            // the timed line is absent.
            var lines = ret["all"].ToDictionary(d => (int)d["GoodsType"], d => (string)d["Id"]);
            Assert.Equal(new[] { 1, 2 }, lines.Keys.OrderBy(k => k));

            // Returns one unit of each listed line; ids, goodId and counts are parallel lists, and
            // SumPoint 2 is half of the goods line's 4 points.
            Func<JToken> back = () => S.Post(OL + "SaveReturn", "MemId", m.Id.ToString(), "SumPoint", "2", "ids", lines[1], "ids", lines[2],
                "goodId", g.Id.ToString(), "goodId", c.Id.ToString(), "counts", "1", "counts", "1", "passDateChange", "退");
            Assert.Equal(1, (int)back());
            var after = Find<MemCard>(m.Id);
            // 500 − 170 + 20 + 50 − 2（活动赠送金额）；积分 4 − 2 − 3（活动积分）
            Assert.Equal(new[] { 398m, -1m, 100m }, new[] { after.Money, after.Point, after.TotalBuy });
            // Stock is 8 + 1 returned; the count row keeps 1 of 2 bought, and the goods line can
            // still take back 1 of its 2 units.
            Assert.Equal(9, Find<GoodsInfo>(g.Id).Count);
            var row = Rows<PayCountList>(p => p.MemId == m.Id).Single();
            Assert.Equal(new[] { 1, 1 }, new[] { row.PayCount, row.SurplusCount });
            Assert.Equal(1m, Find<OrderDetail>(Guid.Parse(lines[1])).RefundableQty);
            Assert.Equal(new[] { 20m, 50m }, Rows<GoodsReturn>(x => x.OrderCode == bill).Select(x => x.Money).OrderBy(x => x));
            Assert.Equal(1, Rows<OrderLog>(o => o.BillCode == bill).Single().RevokeState);
            // The 17 referral points are taken back, and the referrer's log holds the award as
            // type 9 and its reversal as type 6, the same types PointBd uses to add and subtract.
            Assert.Equal(0m, Find<MemCard>(referrer.Id).Point);
            Assert.Equal(new[] { 6m, 9m }, Rows<PointLog>(p => p.MemId == referrer.Id).Select(p => p.PointType).OrderBy(p => p));

            // A second return of the same lines still refunds 20 + 50 (398 → 468), but takes
            // nothing more from the referrer and no activity amount again.
            Assert.Equal(1, (int)back());
            Assert.Equal(0m, Find<MemCard>(referrer.Id).Point);
            Assert.Equal(468m, Find<MemCard>(m.Id).Money);
        }

        [Fact]
        public void Points_are_exchanged_for_stored_value()
        {
            var m = NewMember(100, 50);
            S.Post(OL + "SaveMoneyPoint", "MemId", m.Id.ToString(), "CardId", m.CardId, "CardName", m.CardName,
                "ChangePoint", "20", "ChangeMoney", "10", "Proportion", "2", "ChangeInfo", "兑换", "CreateTime", "2026-01-01 10:00");
            Assert.Equal(new[] { 110m, 30m }, new[] { Find<MemCard>(m.Id).Money, Find<MemCard>(m.Id).Point });
            var pl = Rows<PointLog>(x => x.MemId == m.Id).Single();
            // This exchange is written as a point log of type 10 and a money log of type 5, and
            // MasterName is the name the admin login reports.
            Assert.Equal(new[] { 50m, 20m, 30m, 10m }, new[] { pl.StartPoint, pl.ChangePoint, pl.EndPoint, pl.PointType });
            var ml = Rows<MoneyLog>(x => x.MemId == m.Id).Single();
            Assert.Equal(new[] { 100m, 10m, 110m, 5m }, new[] { ml.StartMoney, ml.ChangeMoney, ml.EndMoney, ml.PointType });
            var mpl = Rows<MoneyPointLog>(x => x.MemId == m.Id).Single();
            Assert.Equal(new object[] { 20m, 10m, 2m, "超级管理员" }, new object[] { mpl.ChangePoint, mpl.ChangeMoney, mpl.Proportion, mpl.MasterName });
        }

        [Fact]
        public void PointBd_writes_a_point_log_and_leaves_the_balance()
        {
            var m = NewMember(0, 10);
            foreach (var type in new[] { "9", "6" })
                Assert.Equal("", S.PostText(OL + "PointBd", "PointType", type, "Id", m.Id.ToString(), "CardId", m.CardId, "Point", "10", "ChangePoint", "4"));
            var logs = Rows<PointLog>(x => x.MemId == m.Id).OrderBy(x => x.EndPoint).ToList();
            // Sorted by EndPoint: type 6 logs 10 − 4 = 6 and type 9 logs 10 + 4 = 14, while the
            // card balance stays at 10.
            Assert.Equal(new[] { 6m, 6m, 14m, 9m }, logs.SelectMany(x => new[] { x.EndPoint, x.PointType }));
            Assert.All(logs, x => Assert.Equal(m.CardId, x.CardId));
            Assert.Equal(10m, Find<MemCard>(m.Id).Point);
        }

        #region helpers

        /// <summary>
        /// One sale line for Buy, holding the goods, GoodsType, count, line money and line points;
        /// Of leaves points at 0 unless they are given.
        /// </summary>
        class Line
        {
            public GoodsInfo Goods; public int Type, Count; public decimal Money, Point;
            public static Line Of(GoodsInfo g, int type, int count, decimal money, decimal point = 0)
            {
                return new Line { Goods = g, Type = type, Count = count, Money = money, Point = point };
            }
        }

        /// <summary>Save：消费 100，折后 90，现金 10（储值扣 80），送积分 9</summary>
        static JToken Quick(MemCard m, string cNo, params string[] extra)
        {
            // Fields in extra go after the fixed ones, so a key given again is posted twice.
            return Order("Save", new[] { "Id", m.Id.ToString(), "CardId", m.CardId, "CardName", m.CardName, "TotalMoney", "100", "DiscountMoney", "90",
                "ActivityMoney", "0", "ActivityPoint", "0", "Cash", "10", "PayUnion", "0", "TotalPoint", "9", "TotalRemark", "", "cNo", cNo }.Concat(extra).ToArray());
        }

        /// <summary>SaveGoodsBuy：IsResting 0 挂单，1 结账；现金、银联为 0，应付 = 各行金额之和</summary>
        static JToken Buy(MemCard m, int isResting, Line[] lines, string cNo = "", params string[] extra)
        {
            // ZheMoney and SumMoney are both the sum of line money, and SumPoint is the sum of
            // line points; lines of 36 and 30 give 66 for both money fields.
            var f = new List<string> { "Id", m.Id.ToString(), "CardId", m.CardId, "CardName", m.CardName, "cNo", cNo,
                "IsResting", isResting.ToString(), "Cash", "0", "PayUnion", "0", "ZheMoney", lines.Sum(l => l.Money).ToString(),
                "SumMoney", lines.Sum(l => l.Money).ToString(), "SumPoint", lines.Sum(l => l.Point).ToString() };
            // The zero activity fields are added only when extra has no ActivityMoney entry, so a
            // caller that sends its own values does not also post zeros.
            if (!extra.Contains("ActivityMoney"))
                f.AddRange(new[] { "ActivityMoney", "0", "ActivityPoint", "0" });
            // Each line adds one entry to every per-line list, so the lists line up by position;
            // all lines share the same start and end time.
            foreach (var l in lines)
                f.AddRange(new[] { "ids", l.Goods.Id.ToString(), "GoodsType", l.Type.ToString(), "counts", l.Count.ToString(),
                    "ZheList", l.Money.ToString(), "PointList", l.Point.ToString(), "startTime", "2026-01-01 10:00", "endTime", "2026-01-01 11:00" });
            return Order("SaveGoodsBuy", f.Concat(extra).ToArray());
        }

        static string lastSecond = DateTime.Now.ToString("yyyyMMddHHmmss");

        /// <summary>下单：等到新的一秒再下单（CreateTime 只到秒），免得与上一单同一时刻</summary>
        static JToken Order(string action, params string[] form)
        {
            while (DateTime.Now.ToString("yyyyMMddHHmmss") == lastSecond)
                Thread.Sleep(50);
            var r = S.Post(OL + action, form);
            // Taken after the response, so the next order waits out the second in which this one
            // finished.
            lastSecond = DateTime.Now.ToString("yyyyMMddHHmmss");
            return r;
        }

        static Guid NewLevel(string discount)
        {
            // Ticks make the name unique, and the new level is found again by that name because
            // Save's response is not read.
            var name = "柜台等级" + DateTime.Now.Ticks;
            S.Post("/Member/MemberLevel/Save", "LevelName", name, "DiscountPercent", discount, "BuyPercent", "1");
            return Rows<MemLevel>(l => l.LevelName == name).Single().Id;
        }

        static MemCard NewMember(decimal money, decimal point, Guid? referrer = null)
        {
            var n = DateTime.Now.Ticks.ToString();
            // Mobile is 1 followed by the last 10 digits of the ticks, 11 digits in all; ExtTree
            // carries the referrer's id or is empty.
            var r = S.Post("/Member/Member/Save", "CardId", "CT" + n, "CardName", "顾客" + n, "Mobile", "1" + n.Substring(n.Length - 10),
                "Money", money.ToString(), "Point", point.ToString(), "Level", LevelId.ToString(), "ExtTree", referrer == null ? "" : referrer.ToString());
            // The new card's id comes back in acctno, and the card is then reloaded from the
            // database.
            return Find<MemCard>((Guid)r["acctno"]);
        }

        static GoodsInfo NewGoods(int type, int count, decimal price, decimal xprice, int discount = 0)
        {
            // PriceUnit 1 and PriceNum 60 are the values the hold test checks on its timed line;
            // IsPoint is 0 for all goods.
            var id = (Guid)S.Post("/Product/GoodsInfo/Save", "GoodsName", "商品" + DateTime.Now.Ticks, "GoodsType", type.ToString(), "Count", count.ToString(),
                "Price", price.ToString(), "XPrice", xprice.ToString(), "IsDiscount", discount.ToString(), "IsPoint", "0", "PriceUnit", "1", "PriceNum", "60");
            return Find<GoodsInfo>(id);
        }

        static List<T> Rows<T>(Expression<Func<T, bool>> where) where T : class
        {
            // A new context on each call, with AsNoTracking, so each read sees what the site has
            // committed by then.
            using (var c = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
                return c.Set<T>().AsNoTracking().Where(where).ToList();
        }

        static T Find<T>(Guid id) where T : class
        {
            // Find on a fresh context has no cached entity, so it queries the database.
            using (var c = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
                return c.Set<T>().Find(id);
        }

        #endregion
    }
}
