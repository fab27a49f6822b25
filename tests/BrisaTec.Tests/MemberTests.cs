/*
 * Exercises the admin member area through a logged-in admin Site: levels, member records, card
 * changes, imports, top-ups, referral rewards, point changes and SMS notices. Tests create data
 * through the same endpoints they check, then confirm results both through the site and by reading
 * tables directly with Db. Uniq and Mobile supply unique card numbers and phone numbers, Add and
 * NewLevel wrap the save endpoints, and Points flattens a member's point log into one sortable
 * string. MemberSmsOffTests checks the case where no sms.txt exists, and the SMS test switches
 * sending on and off with Sms.On.
 */
using System;
using System.IO;
using System.Linq;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 会员区：会员等级、会员资料、充值与推荐赠送、积分变动（Member/*），以及开通短信后的发送
    /// </summary>
    public class MemberTests
    {
        /// <summary>
        /// First 10 hex characters of a new GUID, used to keep card numbers and names unique.
        /// </summary>
        internal static string Uniq() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

        /// <summary>
        /// "139" plus 8 digits: the GUID's hash as uint, modulo 100000000, zero-padded, so hash 42
        /// gives 13900000042. Two calls can, rarely, give the same number.
        /// </summary>
        internal static string Mobile() { return "139" + ((uint)Guid.NewGuid().GetHashCode() % 100000000).ToString("D8"); }

        /// <summary>Member/Save 新会员，返回其 Id</summary>
        internal static string Add(Site s, string card, string name, params string[] more)
        {
            // The extra values are appended as name/value pairs after CardId and CardName; acctno
            // in the reply is the new member's Id.
            return (string)s.Post("/Member/Member/Save", new[] { "CardId", card, "CardName", name }.Concat(more).ToArray())["acctno"];
        }

        static JToken Get(Site s, string id) { return s.Post("/Member/Member/CustomerById", "id", id); }

        static JToken GetJson(Site s, string path) { return JToken.Parse(s.GetText(path)); }

        /// <summary>
        /// The level can only be found if it is among the first ten rows of the level list; Single
        /// throws if it is missing or its name appears twice.
        /// </summary>
        static string NewLevel(Site s, string name, string isValueCard = "0")
        {
            Assert.Equal("1", (string)s.Post("/Member/MemberLevel/Save", "LevelName", name, "IsValueCard", isValueCard));
            return (string)s.Post("/Member/MemberLevel/Index", "ps", "10", "sk", "0")["data"].Single(l => (string)l["LevelName"] == name)["Id"];
        }

        /// <summary>直接读测试库（BRISATEC_CONN）</summary>
        internal static T[] Db<T>(Func<IQueryable<T>, IQueryable<T>> query) where T : class
        {
            // ToArray runs inside the using block, so results are loaded before the context is
            // disposed.
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
                return query(db.Set<T>()).ToArray();
        }

        /// <summary>会员的积分日志：“类型:变动前/变动值/变动后”，排序后逗号相连</summary>
        static string Points(string memId)
        {
            // Values are cast to int, so fractions are dropped; entries are sorted as strings, so
            // the result does not depend on insert order. Example: type 2 with 0 before, 10
            // changed and 10 after gives "2:0/10/10".
            var g = Guid.Parse(memId);
            return string.Join(",", Db<PointLog>(q => q.Where(p => p.MemId == g))
                .Select(p => (int)p.PointType + ":" + (int)p.StartPoint + "/" + (int)p.ChangePoint + "/" + (int)p.EndPoint).OrderBy(x => x));
        }

        [Fact]
        public void Member_levels_are_saved_listed_mapped_and_deleted()
        {
            var s = Site.Admin();
            var name = "金卡" + Uniq();
            var id = NewLevel(s, name);
            // Jsons maps level Id to name as a JSON object, so the quoted pair must appear in its
            // text.
            Assert.Contains("\"" + id + "\":\"" + name + "\"", s.GetText("/Member/MemberLevel/Jsons"));
            Assert.Single(Db<Log>(q => q.Where(l => l.FullMessage == name + "添加成功")));
            // 修改复制名称、折扣等，不复制 IsValueCard；Jsons 不列 IsValueCard 为 2 的等级
            s.Post("/Member/MemberLevel/Save", "Id", id, "LevelName", name + "改", "DiscountPercent", "0.9", "IsValueCard", "2");
            var level = s.Post("/Member/MemberLevel/Get", "id", id);
            // The saved IsValueCard stays 0 although 2 was posted.
            Assert.Equal(name + "改|0.9|0", level["LevelName"] + "|" + level["DiscountPercent"] + "|" + level["IsValueCard"]);
            Assert.DoesNotContain(NewLevel(s, "储值" + Uniq(), "2"), s.GetText("/Member/MemberLevel/Jsons"));
            // Del answers 404 to a GET, so only the POST below deletes.
            Assert.Equal(404, (int)s.Get("/Member/MemberLevel/Del?id=" + id).StatusCode);
            Assert.Equal("1", s.PostText("/Member/MemberLevel/Del", "id", id));
            // After deletion Get returns an empty body and a second Del returns "0".
            Assert.Equal("", s.PostText("/Member/MemberLevel/Get", "id", id));
            Assert.Equal("0", s.PostText("/Member/MemberLevel/Del", "id", id));
        }

        [Fact]
        public void Members_are_listed_and_searched()
        {
            var s = Site.Admin();
            var level = NewLevel(s, "列表" + Uniq());
            var card = "L" + Uniq();
            var other = "L" + Uniq();
            var name = "列" + Uniq();
            // The count of members whose PassDate falls before 1901-01-03 is taken first, so other
            // runs' data does not matter; the member added with 1901-01-02 must raise it by
            // exactly one.
            var passed = (int)GetJson(s, "/Member/Member/GetAllPassDate?date=1901-01-03");
            Add(s, card, name, "Mobile", Mobile(), "Level", level, "PassDate", "1901-01-02");
            // This second member has the same name and level but no mobile, which keeps it out of
            // getMobileIndex below.
            Add(s, other, name, "Level", level);
            // The literal "undefined" for CardName must not filter out the card search.
            Assert.Equal(card, (string)GetJson(s, "/Member/Member/Index?ps=10&sk=0&CardName=undefined&CardId=" + card)["rows"].Single()["CardId"]);
            // Page size 1 after skipping 1 returns one row, while total still counts both members
            // with this name.
            var byName = GetJson(s, "/Member/Member/Index?ps=1&sk=1&CardName=" + Uri.EscapeDataString(name));
            Assert.Equal(2, (int)byName["total"]);
            Assert.Single(byName["rows"]);
            // With no paging fields the list must still return between 2 and 10 rows.
            Assert.InRange(s.Post("/Member/Member/Index")["rows"].Count(), 2, 10);
            Assert.Equal(2, (int)s.Post("/Member/Member/GetMemCardCustomers", "ps", "10", "sk", "0", "Level", level)["total"]);
            var found = s.Post("/Member/Member/GetMemCardCustomers", "ps", "10", "sk", "0", "Level", level, "CardName", name, "CardId", card);
            Assert.Equal(card, (string)found["rows"].Single()["CardId"]);
            var mobiles = GetJson(s, "/Member/Member/getMobileIndex?ps=100000&sk=0")["rows"].Select(m => (string)m["CardId"]).ToList();
            Assert.Contains(card, mobiles);
            Assert.DoesNotContain(other, mobiles);
            Assert.Equal(passed + 1, (int)GetJson(s, "/Member/Member/GetAllPassDate?date=1901-01-03"));
            Assert.Contains(card, GetJson(s, "/Member/Member/GetaAllID").Select(c => (string)c));
        }

        [Fact]
        public void One_member_is_found_by_id_card_mobile_and_level_and_card_numbers_are_checked()
        {
            var s = Site.Admin();
            var level = NewLevel(s, "查找" + Uniq());
            var card = "F" + Uniq();
            var mobile = Mobile();
            var id = Add(s, card, "查找", "Mobile", mobile, "Level", level);
            Assert.Equal(card, (string)Get(s, id)["CardId"]);
            Assert.Equal(id, (string)s.Post("/Member/Member/CustomerByCardId", "id", card)["Id"]);
            Assert.Equal(id, (string)s.Post("/Member/Member/CustomerByMobile", "Mobile", mobile)["Id"]);
            Assert.Equal(id, (string)s.Post("/Member/Member/GetByLevelid", "Levelid", level)["Id"]);
            // A card number already in use gives ok = false, and the same number with an extra
            // character gives ok = true.
            Assert.False((bool)GetJson(s, "/Member/Member/CheckUnique?id=0&property=CardId&value=" + card)["ok"]);
            Assert.True((bool)GetJson(s, "/Member/Member/CheckUnique?id=0&property=CardId&value=" + card + "x")["ok"]);
        }

        [Fact]
        public void Member_is_registered_and_edited()
        {
            var s = Site.Admin();
            var card = "R" + Uniq();
            var name = "注册" + Uniq();
            var r = s.Post("/Member/Member/Save", "CardId", card, "CardName", name, "Mobile", Mobile(), "Money", "5");
            // No SMS settings are turned on here, so sendresult is empty.
            Assert.Equal("", (string)r["sendresult"]);
            var id = (string)r["acctno"];
            // A new member is owned by the logged-in operator, and Money takes the posted 5.
            Assert.Equal("超级管理员|5", Get(s, id)["MasterName"] + "|" + Get(s, id)["Money"]);
            Assert.Single(Db<Log>(q => q.Where(l => l.FullMessage == "会员" + name + "添加成功！")));
            // 推荐人卡号不存在：照常添加
            using (Settings.Set("IsSystemSms", "1", "IsSmsMemRef", "1"))
                Assert.NotNull(Add(s, "R" + Uniq(), "无推荐人", "RefererCardId", "nobody" + Uniq()));
            // 修改：复制表单中的资料（密码、状态、等级……；未提交的手机号变为空），余额只经充值与消费改变
            var level = NewLevel(s, "修改" + Uniq());
            // Money 8 is posted but ignored, and Mobile is left out, so the stored mobile becomes
            // empty.
            r = s.Post("/Member/Member/Save", "Id", id, "CardId", card + "N", "CardName", name, "Money", "8", "PassWord", "654321",
                "State", "1", "Level", level, "type", "9");
            Assert.Equal(id, (string)r["acctno"]);
            var m = Get(s, id);
            Assert.Equal(card + "N|5|654321|1|" + level + "|", string.Join("|", new[] { "CardId", "Money", "PassWord", "State", "Level", "Mobile" }.Select(k => m[k])));
            // The edit log is found by a message starting with the member name.
            Assert.Single(Db<Log>(q => q.Where(l => l.ShortMessage == "会员修改成功" && l.FullMessage.StartsWith(name))));
        }

        [Fact]
        public void Card_number_alone_is_changed()
        {
            var s = Site.Admin();
            var card = "C" + Uniq();
            var id = Add(s, card, "换卡", "Money", "3");
            // SaveCardId returns the updated record and leaves name and balance untouched.
            Assert.Equal(card + "N", (string)s.Post("/Member/Member/SaveCardId", "Id", id, "CardId", card + "N")["CardId"]);
            var m = Get(s, id);
            Assert.Equal(card + "N|换卡|3", m["CardId"] + "|" + m["CardName"] + "|" + m["Money"]);
            // The old card number no longer finds anyone, so the change renames rather than
            // copies.
            Assert.Equal("", s.PostText("/Member/Member/CustomerByCardId", "id", card));
        }

        [Fact]
        public void Member_is_deleted()
        {
            var s = Site.Admin();
            var id = Add(s, "D" + Uniq(), "删除");
            // GET is refused with 404 and the member is still readable before the POST deletes it.
            Assert.Equal(404, (int)s.Get("/Member/Member/DeleteCustomer?id=" + id).StatusCode);
            Assert.Equal(id, (string)Get(s, id)["Id"]);
            Assert.Equal("1", s.PostText("/Member/Member/DeleteCustomer", "id", id));
            Assert.Equal("", s.PostText("/Member/Member/CustomerById", "id", id));
        }

        [Fact]
        public void Members_are_imported_as_posted()
        {
            var s = Site.Admin();
            var rows = Enumerable.Range(0, 2).Select(i => new JObject
            {
                { "Id", Guid.NewGuid().ToString() }, { "CardId", "B" + Uniq() }, { "CardName", "导入" + i }, { "Money", 12 }
            }).ToList();
            // An empty answer means the import went through; each row keeps the Id posted with it.
            Assert.Equal("", s.PostText("/Member/Member/BatchInert", "members", new JArray(rows).ToString()));
            foreach (var row in rows)
            {
                var m = Get(s, (string)row["Id"]);
                // Imported members take Money as posted and get an empty MasterName, unlike
                // members created through Save.
                Assert.Equal(row["CardId"] + "|12|", m["CardId"] + "|" + m["Money"] + "|" + m["MasterName"]);
            }
        }

        [Fact]
        public void Top_up_writes_pay_money_and_point_logs_and_changes_level()
        {
            var s = Site.Admin();
            var level = NewLevel(s, "充值" + Uniq());
            var id = Add(s, "T" + Uniq(), "充值");
            // A top-up of 100 with 10 points and a level change; ftn in the reply is the bill code
            // written to the pay log.
            var r = s.Post("/Member/Member/SaveMoney", "Id", id, "SumMoney", "100", "AddPoint", "10", "ChangeInfo", "充值测试", "MemberLevelId", level);
            Assert.Equal(100m, (decimal)r["obj"]["Money"]);
            // An empty MemberLevelId leaves the level as set by the first top-up.
            s.Post("/Member/Member/SaveMoney", "Id", id, "SumMoney", "50", "AddPoint", "0", "MemberLevelId", "");
            var m = Get(s, id);
            // 100 + 50 gives both Money and TotalPay 150; points stay 10 because the second top-up
            // added 0.
            Assert.Equal("150|150|10|" + level, m["Money"] + "|" + m["TotalPay"] + "|" + m["Point"] + "|" + m["Level"]);
            var memId = Guid.Parse(id);
            var pay = Db<PayLog>(q => q.Where(p => p.MemId == memId).OrderByDescending(p => p.PayMoney));
            Assert.Equal(new[] { 100m, 50m }, pay.Select(p => p.RealMoney));
            Assert.Equal(r["ftn"] + "|充值测试", pay[0].BillCode + "|" + pay[0].Remark);
            var money = Db<MoneyLog>(q => q.Where(p => p.MemId == memId).OrderBy(p => p.StartMoney));
            // Each money log starts where the previous ended: 0 + 100 = 100, then 100 + 50 = 150.
            Assert.Equal(new[] { "0+100=100", "100+50=150" }, money.Select(p => (int)p.StartMoney + "+" + (int)p.ChangeMoney + "=" + (int)p.EndMoney));
            // Top-up points are logged with type 2.
            Assert.Equal("2:0/10/10", Points(id));
        }

        [Fact]
        public void Top_up_rewards_the_referrer_by_the_money_referral_settings()
        {
            var s = Site.Admin();
            var referrer = Add(s, "P" + Uniq(), "推荐人");
            // ExtTree names the referrer by its member Id.
            var id = Add(s, "P" + Uniq(), "被推荐", "ExtTree", referrer);
            // 系统参数：开启、条件（0 固定门槛 100，1 按比例）、送积分 0 或金额 1、消费推荐的 RecommendType、数额
            Action<string, string, string, string, string, string> topUp = (sum, on, cond, type, buyType, value) =>
            {
                using (Settings.Set("RecommendMoney", on, "RecommendConditionsMoney", cond, "RecommendFixedMoney", "100",
                    "RecommendTypeMoney", type, "RecommendType", buyType, "IstuijiansongjifenMoney", value))
                    s.Post("/Member/Member/SaveMoney", "Id", id, "SumMoney", sum, "AddPoint", "0");
            };
            // Trace of the referrer's rewards: 100 reaches the fixed threshold of 100, +30 points;
            // 99 is below it, nothing; 100 with money reward 7, +7 money; switch off, nothing; 200
            // at ratio 0.1 as money, +20; 150 at ratio 0.1 as points, +15. Totals: 7 + 20 = 27
            // money and 30 + 15 = 45 points.
            topUp("100", "1", "0", "0", "1", "30");
            topUp("99", "1", "0", "0", "1", "30");
            topUp("100", "1", "0", "1", "0", "7");
            topUp("100", "0", "0", "1", "0", "1000");
            topUp("200", "1", "1", "1", "0", "0.1");
            topUp("150", "1", "1", "0", "1", "0.1");
            // 请求里自带的参数字段不算数
            s.Post("/Member/Member/SaveMoney", "Id", id, "SumMoney", "100", "AddPoint", "0", "RecommendMoney", "1", "RecommendConditionsMoney", "0",
                "RecommendTypeMoney", "1", "IstuijiansongjifenMoney", "1000");
            var r = Get(s, referrer);
            Assert.Equal("27|45", r["Money"] + "|" + r["Point"]);
            Assert.Equal("9:0/30/30,9:30/15/45", Points(referrer));
            var referrerId = Guid.Parse(referrer);
            // The referrer's money rises to 27 without any money log being written.
            Assert.Empty(Db<MoneyLog>(q => q.Where(p => p.MemId == referrerId)));
            // The member keeps every top-up: 100 + 99 + 100 + 100 + 200 + 150 + 100 = 849.
            Assert.Equal(849m, (decimal)Get(s, id)["Money"]);
        }

        [Fact]
        public void Referral_tree_referer_lookup_and_view()
        {
            var s = Site.Admin();
            var card = "G" + Uniq();
            // Tree built here: 甲 refers 乙 and 丁, and 乙 refers 丙.
            var a = Add(s, card, "甲" + card);
            var b = Add(s, "G" + Uniq(), "乙", "ExtTree", a);
            Add(s, "G" + Uniq(), "丙", "ExtTree", b);
            Add(s, "G" + Uniq(), "丁", "ExtTree", a);
            var tree = GetJson(s, "/Member/Member/RefererCard?id=" + card);
            Assert.Equal(a, (string)tree["id"]);
            // Children are sorted ordinally before comparison so the test does not depend on the
            // order the site returns them.
            Assert.Equal(new[] { "丁", "乙" }, tree["children"].Select(c => (string)c["name"]).OrderBy(n => n, StringComparer.Ordinal));
            var child = tree["children"].Single(c => (string)c["name"] == "乙")["children"].Single();
            Assert.Equal("丙|乙", child["name"] + "|" + child["parent"]);
            // RefererCardId 只在返回值中把自己的 Id 接到 Referer 后，不保存
            Assert.Equal(a, (string)s.Post("/Member/Member/RefererCardId", "id", card)["Referer"]);
            Assert.Null((string)Get(s, a)["Referer"]);
            // An unknown card gives an empty body.
            Assert.Equal("", s.PostText("/Member/Member/RefererCardId", "id", "nobody" + Uniq()));
            // RefView is checked only for its heading and for pointing at the RefererCard tree.
            var page = s.GetText("/Member/Member/RefView");
            Assert.Contains("会员推荐关系", page);
            Assert.Contains("/Member/Member/RefererCard?id=", page);
        }

        [Fact]
        public void Points_are_added_subtracted_and_cleared_for_many_members()
        {
            var s = Site.Admin();
            var level = NewLevel(s, "积分" + Uniq());
            var a = Add(s, "J" + Uniq(), "积分甲");
            var b = Add(s, "J" + Uniq(), "积分乙");
            // blc 1 adds 50 to both members; memCard holds the last member handled (b) and msgs is
            // empty when nothing failed.
            var r = s.Post("/Member/PointLog/Save", "ChangePoint", "50", "ChangeInfo", "加", "RevokeRemark", "备注", "ids", a, "ids", b, "blc", "1");
            Assert.Equal(b + "|", r["memCard"]["Id"] + "|" + r["msgs"]);
            // blc 2 subtracts: 50 − 80 = −30, so points can go below zero, and the chosen level is
            // applied.
            s.Post("/Member/PointLog/Save", "ChangePoint", "80", "ids", a, "MemberLevelList", level, "blc", "2");
            // blc 3 clears: b drops from 50 to 0, logged as a change of 50.
            s.Post("/Member/PointLog/Save", "ChangePoint", "0", "ids", b, "MemberLevelList", Guid.Empty.ToString(), "blc", "3");
            Assert.Equal("-30|" + level, Get(s, a)["Point"] + "|" + Get(s, a)["Level"]);
            Assert.Equal(0m, (decimal)Get(s, b)["Point"]);
            // Adding, subtracting and clearing are all logged with type 1.
            Assert.Equal("1:0/50/50,1:50/80/-30", Points(a));
            // 积分日志记在操作员所在店铺
            var shop = Db<Master>(q => q.Where(m => m.MasterAccount == "admin")).Single().ShopId;
            var ga = Guid.Parse(a);
            // Every point log of member a carries the admin's shop.
            Assert.All(Db<PointLog>(q => q.Where(p => p.MemId == ga)), p => Assert.Equal(shop, p.ShopId));
            Assert.Equal("1:0/50/50,1:50/50/0", Points(b));
        }

        [Fact]
        public void Point_log_entries_are_listed_read_and_deleted()
        {
            var s = Site.Admin();
            var card = "K" + Uniq();
            var id = Add(s, card, "积分日志");
            s.Post("/Member/PointLog/Save", "ChangePoint", "5", "ids", id, "blc", "1");
            var logId = (string)GetJson(s, "/Member/PointLog/Index")["data"].Single(l => (string)l["CardId"] == card)["Id"];
            Assert.Equal(5m, (decimal)GetJson(s, "/Member/PointLog/Get?id=" + logId)["EndPoint"]);
            Assert.Equal("1", s.PostText("/Member/PointLog/Del", "id", logId));
            // A deleted entry reads back empty and a second delete returns "0".
            Assert.Equal("", s.GetText("/Member/PointLog/Get?id=" + logId));
            Assert.Equal("0", s.PostText("/Member/PointLog/Del", "id", logId));
            // Deleting the log entry leaves the member's points at 5.
            Assert.Equal(5m, (decimal)Get(s, id)["Point"]);
        }

        [Fact]
        public void Sms_on_appends_the_signature_writes_message_rows_and_stops_past_the_allowance()
        {
            // Sms.On switches the site's SMS sending on for this test.
            Sms.On();
            var s = Site.Admin();
            var card = "S" + Uniq();
            var name = "短信" + Uniq();
            var mobile = Mobile();
            var level = NewLevel(s, "短信等级" + Uniq());
            JToken r;
            using (Settings.Set("IsSystemSms", "1", "IsSmsMemReg", "1"))
                r = s.Post("/Member/Member/Save", "CardId", card, "CardName", name, "Mobile", mobile);
            Assert.Equal("发送成功", (string)r["sendresult"]);
            var id = (string)r["acctno"];
            // Each edit posts password 777 and state 2 with the given type, turning on only the
            // named flag and setting IsSystemSms as given.
            Func<string, string, string, string> edit = (type, flag, system) =>
            {
                using (Settings.Set(flag, "1", "IsSystemSms", system))
                    return (string)s.Post("/Member/Member/Save", "Id", id, "CardId", card,
                        "CardName", name, "Mobile", mobile, "PassWord", "777", "State", "2", "type", type)["sendresult"];
            };
            // With the system switch off nothing is sent, and type 3 with only the card-change
            // flag on sends nothing either, so a notice needs both switches and the flag that
            // matches its type.
            Assert.Equal("", edit("1", "IsSmsMemChangecard", "0"));
            Assert.Equal("", edit("3", "IsSmsMemChangecard", "1"));
            foreach (var t in new[] { "1:IsSmsMemChangecard", "2:IsSmsMemPostponedt", "3:IsSmsMemPwdReset", "4:IsSmsMemLossLock" })
                Assert.Equal("发送成功", edit(t.Split(':')[0], t.Split(':')[1], "1"));
            // One point save with a level sends a level notice and a points notice, the clear
            // sends a cleared notice, and the top-up of 20 sends a recharge notice.
            using (Settings.Set("IsSystemSms", "1", "IsSmsMemRelegation", "1", "IsSmsMemChangePoints", "1", "IsSmsMemPointsClear", "1", "IsSmsMemRecharge", "1"))
            {
                s.Post("/Member/PointLog/Save", "ChangePoint", "5", "ids", id, "MemberLevelList", level, "blc", "1");
                s.Post("/Member/PointLog/Save", "ChangePoint", "0", "ids", id, "blc", "3");
                s.Post("/Member/Member/SaveMoney", "Id", id, "SumMoney", "20", "AddPoint", "0");
            }
            var sent = Sms.Sent(mobile);
            // The nine expected messages in sending order: registration, four edits, level, points
            // change, clear and recharge.
            var expected = new[] { "注册成功！！！", "新卡号为" + card + "。", "延期成功，您的到期时间为", "新密码为777。", "状态为挂失。",
                "新等级为短信等级", "变动值：5,剩余积分：5", "积分清零。", "充值金额20，余额为：20" };
            Assert.Equal(expected.Length, sent.Length);
            for (int i = 0; i < sent.Length; i++)
                Assert.Matches("^" + name + ".*" + expected[i] + ".*" + Sms.Signature + "$", sent[i]);
            var rows = Db<Message>(q => q.Where(m => m.User == mobile)).Select(m => m.Content);
            // The Message table holds exactly the texts sent, compared after ordinal sorting.
            Assert.Equal(sent.OrderBy(x => x, StringComparer.Ordinal), rows.OrderBy(x => x, StringComparer.Ordinal));
            // 超过剩余条数（-999）：不记录、不发送
            Sms.On(0);
            try
            {
                // The finally block turns SMS back on even if this assertion fails.
                Assert.Equal("您短信余额不够", edit("3", "IsSmsMemPwdReset", "1"));
            }
            finally
            {
                Sms.On();
            }
            // The refused notice was neither sent nor recorded, so both counts stay as before.
            Assert.Equal(sent.Length, Sms.Sent(mobile).Length);
            Assert.Equal(sent.Length, Db<Message>(q => q.Where(m => m.User == mobile)).Length);
        }
    }

    /// <summary>
    /// 站点进程尚未读到 App_Data/sms.txt 时（最先运行的集合）：短信未开通（-3）
    /// </summary>
    [Collection("0 SMS off")]
    public class MemberSmsOffTests
    {
        [Fact]
        public void Without_sms_txt_nothing_is_sent_or_recorded()
        {
            // The test only holds while App_Data/sms.txt is absent from the site folder.
            Assert.False(File.Exists(Path.Combine(Site.Dir, "App_Data", "sms.txt")));
            var s = Site.Admin();
            var mobile = MemberTests.Mobile();
            JToken r;
            using (Settings.Set("IsSystemSms", "1", "IsSmsMemReg", "1"))
                r = s.Post("/Member/Member/Save", "CardId", "O" + MemberTests.Uniq(), "CardName", "未开通", "Mobile", mobile);
            // With SMS not set up, registration still succeeds but reports that SMS is not
            // enabled.
            Assert.Equal("您短信未开通", (string)r["sendresult"]);
            Assert.Equal(mobile, (string)s.Post("/Member/Member/CustomerById", "id", (string)r["acctno"])["Mobile"]);
            // Nothing reached the SMS sender and no Message row was written for this mobile.
            Assert.Empty(Sms.Sent(mobile));
            Assert.Empty(MemberTests.Db<Message>(q => q.Where(m => m.User == mobile)));
        }
    }
}
