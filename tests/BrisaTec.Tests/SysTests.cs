/*
 * Drives the system-area endpoints over HTTP through the Site helper and checks the JSON, text,
 * files and SMS traces they leave: operators, roles, shops, reminders, settings groups, the
 * operation log, SMS templates, bulk SMS and coupon batches. Every test builds names from Uniq, so
 * rows from earlier runs in the same database never match its lookups. Members are inserted
 * straight through IMemCardService, which is why the static constructor starts the engine first.
 * The settings test writes every original value back at the end, because other tests rely on those
 * settings.
 */
using System;
using System.IO;
using System.Linq;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Infrastructure;
using BrisaTec.Data;
using BrisaTec.Services.Customers;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 系统区：操作员与角色、分店、提醒、系统参数、操作日志、短信模板、群发短信、优惠券（Areas/Sys）
    /// </summary>
    public class SysTests
    {
        /// <summary>
        /// Runs once, before any test or helper here, so the engine is ready when Member resolves a
        /// service from it.
        /// </summary>
        static SysTests()
        {
            System.Data.Entity.Database.SetInitializer(new BrisaTecDbInitializer());
            EngineContext.Initialize();
        }

        /// <summary>
        /// Shared counter appended to tick-based values, so two values made within the same tick
        /// still differ.
        /// </summary>
        static int _n;
        /// <summary>
        /// Hex form of the current ticks followed by the incremented counter; for example, ticks
        /// 255 with the counter going to 3 gives "ff3".
        /// </summary>
        static string Uniq() { return DateTime.Now.Ticks.ToString("x") + (++_n); }

        static MemCard Member(string name)
        {
            // Always 11 digits: the value is reduced modulo 1,000,000,000 and padded to nine
            // digits, so 12345 becomes "13000012345". The counter makes each call differ, which
            // AssertSent needs because it expects exactly one message record per mobile.
            var mobile = "13" + ((DateTime.Now.Ticks / 10 + ++_n) % 1000000000L).ToString("D9");
            // CardId also comes from Uniq, so the bulk SMS and coupon tests can expect each card's
            // own number in the text it receives.
            var m = new MemCard { Id = Guid.NewGuid(), CardId = "S" + Uniq(), CardName = name, Mobile = mobile, CreateTime = DateTime.Now };
            EngineContext.Current.Resolve<IMemCardService>().InsertMemCard(m);
            return m;
        }

        /// <summary>列表中字段等于给定值的唯一一行</summary>
        static JToken One(JToken list, string field, string value)
        {
            // Single throws on zero or several matches, so each lookup also asserts that the
            // generated value names exactly one row.
            return list.Single(x => (string)x[field] == value);
        }

        static Guid NewOperator(Site admin, string acc, params string[] more)
        {
            // Save answers "1" on success. The extra field/value pairs are appended after the
            // default password "pw", which As relies on.
            Assert.Equal("1", (string)admin.Post("/Sys/Master/Save", new[] { "MasterAccount", acc, "MasterName", "n" + acc, "Password", "pw" }.Concat(more).ToArray()));
            // Save does not return the new Id, so the whole list is fetched in one large page and
            // the row is found by its unique account.
            return (Guid)One(admin.Post("/Sys/Master/Index?sk=0&ps=100000")["list"], "MasterAccount", acc)["Id"];
        }

        static Site As(string acc, string pwd = "pw")
        {
            // A fresh Site per login keeps this operator's cookies apart from the admin session.
            var site = new Site();
            // Login reports its outcome in "messgae". 100 is the code the rest of the file treats
            // as a successful login.
            Assert.Equal(100, (int)site.Login(acc, pwd)["messgae"]);
            return site;
        }

        /// <summary>短信已发到该手机（网关发件箱）并记入 Message 表（getRecord），内容以 text 开头（其后为签名）</summary>
        static void AssertSent(Site admin, string mobile, string text)
        {
            // Gateway outbox lines begin with the mobile, a tab and the message. A prefix match is
            // used because a signature follows the text.
            Assert.Contains(File.ReadAllLines(Path.Combine(Site.Dir, "App_Data", "AppSms", "outbox.txt")), l => l.StartsWith(mobile + "\t" + text));
            // The record list is filtered by mobile and must hold exactly one row, so each call
            // needs a mobile that has received nothing before.
            Assert.StartsWith(text, (string)admin.Post("/Sys/SysTemp/getRecord?ps=10&sk=0&user=" + mobile)["Rows"].Single()["Content"]);
        }

        [Fact]
        public void Operator_is_saved_refused_as_duplicate_edited_and_deleted()
        {
            var admin = Site.Admin();
            var acc = "op" + Uniq();
            var id = NewOperator(admin, acc, "RoleId", "1");
            // Saving with no Id and an account that already exists is refused with type 0 and a
            // message, rather than the string "1".
            var dup = admin.Post("/Sys/Master/Save", "MasterAccount", acc, "MasterName", "x", "Password", "y");
            Assert.Equal(0, (int)dup["type"]);
            Assert.Equal("账号被使用！", (string)dup["msg"]);
            // This edit sends no Password. The check on "pw" below shows that an omitted password
            // keeps the stored one.
            Assert.Equal("1", (string)admin.Post("/Sys/Master/Save", "Id", id.ToString(), "MasterAccount", acc, "MasterName", "改名", "State", "2"));
            var got = admin.Post("/Sys/Master/Get?id=" + id);
            Assert.Equal("改名", (string)got["MasterName"]);
            Assert.Equal(2, (int)got["State"]);
            Assert.Equal("pw", (string)got["Password"]);
            // Delete returns the number of rows removed, so a second delete of the same Id returns
            // 0.
            Assert.Equal(1, (int)admin.Post("/Sys/Master/Del?id=" + id));
            Assert.Equal(0, (int)admin.Post("/Sys/Master/Del?id=" + id));
            Assert.True((bool)admin.Post("/Sys/Master/GetAllRoleId"));
        }

        [Fact]
        public void Password_change_applies_to_the_cookie_operator()
        {
            var acc = "pw" + Uniq();
            NewOperator(Site.Admin(), acc);
            // A session that never logged in cannot change a password.
            Assert.Equal("0", (string)new Site().Post("/Sys/Master/Savepwd", "Password", "x"));
            // 另一会话（admin）把 cookie 改成该操作员的 Id：不能改他的密码
            var other = As(acc);
            var admin = Site.Admin();
            // Copies only the operator's "u" cookie into the admin session. The following "0"
            // shows that this cookie alone does not let the admin session act as that operator.
            admin.Cookies.Add(new Uri(Site.Url), other.Cookies.GetCookies(new Uri(Site.Url))["u"]);
            Assert.Equal("0", (string)admin.Post("/Sys/Master/Savepwd", "Password", "x"));
            Assert.Equal("1", (string)other.Post("/Sys/Master/Savepwd", "Password", "新密码"));
            // After the change, the old password gives code 2 instead of 100.
            Assert.Equal(2, (int)new Site().Login(acc, "pw")["messgae"]);
            As(acc, "新密码");
            Site.Admin();
        }

        [Fact]
        public void GetCurrent_returns_the_cookie_operator_its_shop_and_role()
        {
            var admin = Site.Admin();
            var u = Uniq();
            // Save on shops returns no Id, so the shop is found again by its unique name.
            admin.Post("/Sys/Shops/Save", "ShopName", "s" + u);
            var shop = (string)One(admin.Post("/Sys/Shops/Index")["list"], "ShopName", "s" + u)["Id"];
            admin.Post("/Sys/Master/SaveRole", "RoleName", "r" + u);
            // The role is linked by RoleName, not RoleId. GetCurrent must still return that role
            // for the operator.
            var id = NewOperator(admin, "cu" + u, "ShopId", shop, "RoleName", "r" + u);
            // GetCurrent answers for whoever the session's cookie names, so it is called from the
            // new operator's own session.
            var cur = As("cu" + u).Post("/Sys/Master/GetCurrent");
            Assert.Equal(id, (Guid)cur["master"]["Id"]);
            Assert.Equal(shop, (string)cur["shop"]["Id"]);
            Assert.Equal("r" + u, (string)cur["role"]["RoleName"]);
        }

        [Fact]
        public void UpdateAdmin_sets_the_menu_rights_that_InitMenu_serves()
        {
            var admin = Site.Admin();
            var acc = "ua" + Uniq();
            var id = NewOperator(admin, acc, "RoleId", "1");
            // The server stores the posted menu array wrapped in an object under "mn". InitMenu is
            // compared as raw text, so spacing and key order must match exactly.
            var auth = "{\"mn\":[{\"id\":\"member\",\"checked\":true}]}";
            var r = admin.Post("/Sys/Master/UpdateAdmin", "id", id.ToString(), "menu", "[{\"id\":\"member\",\"checked\":true}]");
            Assert.Equal(id, (Guid)r["Id"]);
            Assert.Equal(auth, (string)r["AuthStr"]);
            Assert.Equal(auth, As(acc).GetText("/Home/InitMenu"));
        }

        [Fact]
        public void Roles_are_saved_listed_edited_and_deleted()
        {
            var admin = Site.Admin();
            var name = "role" + Uniq();
            // SaveRole returns no Id, so the role is found in RoleIndex by its unique name.
            Assert.Equal("1", (string)admin.Post("/Sys/Master/SaveRole", "RoleName", name, "Remark", "a"));
            var id = (string)One(admin.Post("/Sys/Master/RoleIndex")["list"], "RoleName", name)["Id"];
            Assert.Equal("1", (string)admin.Post("/Sys/Master/SaveRole", "Id", id, "RoleName", name + "x", "Remark", "b"));
            var role = admin.Post("/Sys/Master/GetRole?id=" + id);
            Assert.Equal(name + "x", (string)role["RoleName"]);
            Assert.Equal("b", (string)role["Remark"]);
            Assert.Equal(1, (int)admin.Post("/Sys/Master/DelRole?id=" + id));
            Assert.Equal(0, (int)admin.Post("/Sys/Master/DelRole?id=" + id));
        }

        [Fact]
        public void Operators_export_to_xls_and_Outint_reads_then_deletes_a_file()
        {
            var admin = Site.Admin();
            var acc = "xl" + Uniq();
            NewOperator(admin, acc, "Mobile", "13911112222");
            var r = admin.Get("/Sys/Master/Output?ps=100000&sk=0");
            // The export response is an Excel download, not JSON, so it is read with Get rather
            // than Post.
            Assert.Equal("application/ms-excel", r.Content.Headers.ContentType.MediaType);
            // Any .xls the export leaves behind must sit directly in uploads; an .xls anywhere
            // else under the site folder fails the test.
            Assert.All(Directory.GetFiles(Site.Dir, "*.xls", SearchOption.AllDirectories), f => Assert.Equal(Path.Combine(Site.Dir, "uploads"), Path.GetDirectoryName(f)));
            // The body is read as a binary .xls workbook. Row 0 holds the headers.
            var sheet = new HSSFWorkbook(r.Content.ReadAsStreamAsync().Result).GetSheetAt(0);
            Assert.Equal("姓名", sheet.GetRow(0).GetCell(0).StringCellValue);
            // LastRowNum is the zero-based index of the last row, so Range(1, LastRowNum) covers
            // every data row. For example, LastRowNum 5 gives rows 1 to 5. Column 1 holds the
            // account and column 2 the mobile.
            Assert.Contains(Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow),
                x => x.GetCell(1).StringCellValue == acc && x.GetCell(2).StringCellValue == "13911112222");

            // Builds a three-row .xlsx in uploads and passes its full, URL-escaped path to Outint.
            // The request must succeed, and the file must be gone afterwards.
            var path = Path.Combine(Site.Dir, "uploads", acc + ".xlsx");
            var book = new XSSFWorkbook();
            var s = book.CreateSheet("a");
            for (int i = 0; i < 3; i++) s.CreateRow(i).CreateCell(0).SetCellValue("c" + i);
            using (var f = File.Create(path)) book.Write(f);
            Assert.True(admin.Get("/Sys/Master/Outint?fullpath=" + Uri.EscapeDataString(path)).IsSuccessStatusCode);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void Shops_and_receipt_texts_are_saved_separately_listed_and_deleted()
        {
            var admin = Site.Admin();
            var name = "shop" + Uniq();
            // upShop creates the shop together with its receipt title, footnote and print flag.
            Assert.Equal("1", (string)admin.Post("/Sys/Shops/upShop", "ShopName", name, "PrintTitle", "欢迎", "PrintFootnote", "谢谢", "IsPrint", "1"));
            var id = (string)One(admin.Post("/Sys/Shops/Index")["list"], "ShopName", name)["Id"];
            // Save sends only basic fields. The checks below show that it leaves the receipt
            // fields set by upShop untouched.
            Assert.Equal("1", (string)admin.Post("/Sys/Shops/Save", "Id", id, "ShopName", name, "LinkMan", "王五"));
            var shop = admin.Post("/Sys/Shops/Get?id=" + id);
            Assert.Equal("王五", (string)shop["LinkMan"]);
            Assert.Equal("欢迎", (string)shop["PrintTitle"]);
            Assert.Equal(1, (int)shop["IsPrint"]);
            // A second upShop with the Id changes only the receipt fields.
            admin.Post("/Sys/Shops/upShop", "Id", id, "ShopName", name, "PrintTitle", "新抬头", "PrintFootnote", "新脚注", "IsPrint", "0");
            shop = admin.Post("/Sys/Shops/Get?id=" + id);
            Assert.Equal("新抬头", (string)shop["PrintTitle"]);
            Assert.Equal("新脚注", (string)shop["PrintFootnote"]);
            Assert.Equal(0, (int)shop["IsPrint"]);
            Assert.Equal(1, (int)admin.Post("/Sys/Shops/Del?id=" + id));
            Assert.Equal(0, (int)admin.Post("/Sys/Shops/Del?id=" + id));
        }

        [Fact]
        public void Reminders_are_kept_by_type_updated_and_deleted()
        {
            var admin = Site.Admin();
            var u = Uniq();
            // The array index doubles as RemindType, so action t saves type t. Titles start with t
            // and end with u, so they are unique and easy to pick out.
            var actions = new[] { "InsertRemind", "InsertRemindChanpin", "InsertRemindXiaofei", "InsertRemindShijian" };
            for (int t = 0; t < 4; t++)
                admin.PostText("/Sys/Remind/" + actions[t], "Title", t + u, "Content", "0", "Condition", "0", "TimeInfo", "100", "RemindType", t.ToString());
            // All four insert actions land in the same list, whatever their type.
            Assert.Equal(4, admin.Post("/Sys/Remind/Index?ps=100000&sk=0")["list"].Count(r => ((string)r["Title"]).EndsWith(u)));
            for (int t = 0; t < 4; t++)
            {
                // RemindTypeId filters by type: every row must carry type t, and this test's title
                // for that type must appear once.
                var list = admin.Post("/Sys/Remind/RemindTypeId", "ps", "100000", "sk", "0", "remindType", t.ToString())["list"];
                Assert.All(list, r => Assert.Equal(t, (int)r["RemindType"]));
                One(list, "Title", t + u);
            }
            var id = (string)One(admin.Post("/Sys/Remind/Index?ps=100000&sk=0")["list"], "Title", 2 + u)["Id"];
            // UpdateGetDates rewrites the reminder. TimeInfo comes back as the string "50".
            admin.PostText("/Sys/Remind/UpdateGetDates", "Id", id, "Title", "x" + u, "Content", "1", "Condition", "2", "TimeInfo", "50", "RemindType", "2");
            var got = admin.Post("/Sys/Remind/Get?id=" + id);
            Assert.Equal("x" + u, (string)got["Title"]);
            Assert.Equal("50", (string)got["TimeInfo"]);
            Assert.Equal(2, (int)got["RemindType"]);
            Assert.Equal(1, (int)admin.Post("/Sys/Remind/Del?id=" + id));
            Assert.Equal(0, (int)admin.Post("/Sys/Remind/Del?id=" + id));
        }

        /// <summary>
        /// The first entry of each group is the SysArguments action that saves it; the rest are the
        /// fields that action writes.
        /// </summary>
        static readonly string[][] Groups =
        {
            new[] { "AddSystj", "MoneyPrecision", "PointPrecision", "CashPercent", "IsModifyProPriceCons", "IsModifyProTotalCons", "Istuijiansongjifen" },
            new[] { "AddSys", "MoneyPrecision", "PointPrecision", "CashPercent", "RecommendConditions", "RecommendType", "Istuijiansongjifen", "RecommendFixed",
                "RecommendConditionsMoney", "RecommendTypeMoney", "IstuijiansongjifenMoney", "RecommendFixedMoney", "RecommendBuy", "RecommendMoney",
                "IsModifyProPriceCons", "IsModifyProTotalCons" },
            new[] { "AddSys1", "IsRegMemPwd", "MemberDefaultPassword", "IsRegMemNullPwd", "IsBusinessPwd", "IsConsumptionPwd", "IsPointExchangePwd" },
            new[] { "AddSys2", "IsSystemSms", "IsSmsMemReg", "IsSmsMemChangecard", "IsSmsMemPostponedt", "IsSmsMemRelegation", "IsSmsMemPointsClear",
                "IsSmsMemPwdReset", "IsSmsMemLossLock", "IsPinMemConsumeRef", "IsSmsMemRecharge", "IsSmsMemChangePoints", "IsSmsMemRenewalTimes",
                "IsSmsMemRapidConsumption", "IsSmsMemConsumerProducts", "IsSmsMemGiftExchange", "IsSmsMemRef", "IsSmsMemConsumeRef" },
            new[] { "AddSys3", "IsPrintRechargeMoney", "IsPrintRechargeCount", "IsPrintQuickConsume", "IsPrintGoodsConsume", "IsPrintReturnGoods",
                "IsPrintGiftExchange", "jifenbiandong", "PrintTop", "PrintDown", "Phone", "yueduihuan" },
            new[] { "AddSys4", "JxcInventoryAlarm", "JxcSalesApproach", "JxcInformationSharing" }
        };

        static JToken SaveGroup(Site admin, string id, string[] group, Func<string, string> value)
        {
            // Posts Id followed by each field and its value. For the last group this sends Id,
            // then JxcInventoryAlarm with value("JxcInventoryAlarm"), and so on.
            return admin.Post("/Sys/SysArguments/" + group[0], new[] { "Id", id }.Concat(group.Skip(1).SelectMany(f => new[] { f, value(f) })).ToArray());
        }

        /// <summary>逐组改为新值：本组字段为新值，其余字段不变；最后写回原值（其他测试依赖这些设置）</summary>
        [Fact]
        public void Each_settings_group_is_saved_without_touching_the_others()
        {
            var admin = Site.Admin();
            // Creates the settings row if none exists. AddSystj is expected to answer with empty
            // text.
            if (!admin.Post("/Sys/SysArguments/Index")["Rows"].Any())
                Assert.Equal("", admin.PostText("/Sys/SysArguments/AddSystj", "MoneyPrecision", "2"));
            // Single asserts that there is exactly one settings row.
            var id = (string)admin.Post("/Sys/SysArguments/Index")["Rows"].Single()["Id"];
            var original = (JObject)admin.Post("/Sys/SysArguments/Get?id=" + id);
            var before = original;
            for (int g = 0; g < Groups.Length; g++)
            {
                // String or null fields get "g" plus the group index. Numbers switch between 7 and
                // 8, so a current 7 becomes "8" and a 2 becomes "7"; either way each field is sure
                // to change.
                Func<string, string> value = f => before[f].Type == JTokenType.String || before[f].Type == JTokenType.Null
                    ? "g" + g : ((decimal)before[f] == 7 ? "8" : "7");
                Assert.Equal(id, (string)SaveGroup(admin, id, Groups[g], value)["Id"]);
                var after = (JObject)admin.Post("/Sys/SysArguments/Get?id=" + id);
                foreach (var p in after.Properties())
                    if (Groups[g].Contains(p.Name))
                        Assert.Equal(value(p.Name), p.Value.Type == JTokenType.String ? (string)p.Value : ((decimal)p.Value).ToString("0.##"));
                    else
                        Assert.True(JToken.DeepEquals(before[p.Name], p.Value), Groups[g][0] + " changed " + p.Name);
                // The next group is compared against the state this save left, and toggles from
                // there.
                before = after;
            }
            foreach (var group in Groups)
                SaveGroup(admin, id, group, f => (string)original[f] ?? "");
            Assert.True(JToken.DeepEquals(original, admin.Post("/Sys/SysArguments/Get?id=" + id)));
        }

        [Fact]
        public void Operation_log_pages_newest_first()
        {
            var admin = Site.Admin();
            var name = "log" + Uniq();
            // Adding a shop writes a log entry, which the first page must then contain.
            admin.Post("/Sys/Shops/Save", "ShopName", name);
            var page = admin.Post("/Sys/SysLog/PageList", "ps", "20", "sk", "0");
            var rows = page["Rows"].ToList();
            // With page size 20, the page holds 20 rows, or every row when Total is smaller.
            Assert.Equal(Math.Min(20, (int)page["Total"]), rows.Count);
            Assert.Contains(rows, l => (string)l["ShortMessage"] == "添加分店" && (string)l["FullMessage"] == "分店" + name + "添加成功！");
            // Adjacent rows are paired, and CreatedOnUtc must never increase down the page.
            Assert.True(rows.Zip(rows.Skip(1), (a, b) => (DateTime)a["CreatedOnUtc"] >= (DateTime)b["CreatedOnUtc"]).All(x => x));
        }

        [Fact]
        public void Sms_templates_are_saved_enabled_or_disabled_and_deleted()
        {
            var admin = Site.Admin();
            var name = "tpl" + Uniq();
            Assert.Equal("1", (string)admin.Post("/Sys/SysTemp/Save", "TempName", name, "TempType", "1"));
            var id = (string)One(admin.Post("/Sys/SysTemp/Index?ps=100000&sk=0")["Rows"], "TempName", name)["Id"];
            // A new template must appear in the IsIndex list.
            One(admin.Post("/Sys/SysTemp/IsIndex?ps=100000&sk=0")["Rows"], "Id", id);
            // The template is saved again with IsAble 0; the check below shows it then drops out
            // of IsIndex.
            admin.Post("/Sys/SysTemp/Save", "Id", id, "TempName", name, "TempType", "2", "TempContent", "[姓名]生日快乐", "IsAble", "0");
            var got = admin.Post("/Sys/SysTemp/Get?id=" + id);
            Assert.Equal("[姓名]生日快乐", (string)got["TempContent"]);
            Assert.Equal(2, (int)got["TempType"]);
            Assert.DoesNotContain(admin.Post("/Sys/SysTemp/IsIndex?ps=100000&sk=0")["Rows"], r => (string)r["Id"] == id);
            Assert.Equal(1, (int)admin.Post("/Sys/SysTemp/Del?id=" + id));
            Assert.Equal(0, (int)admin.Post("/Sys/SysTemp/Del?id=" + id));
        }

        [Fact]
        public void Bulk_sms_fills_the_template_per_member_and_records_messages()
        {
            // Sms.On() is called before any message is sent.
            Sms.On();
            var admin = Site.Admin();
            var a = Member("张三");
            var b = Member("李四");
            // ids repeats once per member. Each member's name and card number replace every
            // occurrence of the matching placeholder, and "info" returns 2 for two members.
            var r = admin.Post("/Sys/SysTemp/ReplaceTemplate", "ids", a.Id.ToString(), "ids", b.Id.ToString(), "input", "[姓名]您好，卡号[卡号]，[姓名]");
            Assert.Equal("2", (string)r["info"]);
            foreach (var m in new[] { a, b })
                AssertSent(admin, m.Mobile, m.CardName + "您好，卡号" + m.CardId + "，" + m.CardName);
        }

        [Fact]
        public void Coupon_codes_are_issued_to_mobiles_by_sms_and_checked_by_code()
        {
            Sms.On();
            var admin = Site.Admin();
            var name = "cp" + Uniq();
            // cPreNum 3 asks for three codes. cContent holds the placeholders for type, code,
            // expiry and minimum spend.
            Assert.Equal("1", (string)admin.Post("/Sys/SysTemp/CouponsSave", "cName", name, "cType", "1", "cPreNum", "3", "cValid", "2030-12-31",
                "cMinconsumption", "50", "cSingledayNum", "1", "cContent", "您获得[类型]，号码[号码]，有效期[日期]，满[金额]可用"));
            var batch = One(admin.Post("/Sys/SysTemp/CouponsIndex?ps=100000&sk=0")["Rows"], "cName", name);
            var cNo = (string)batch["cNo"];
            // The batch records the name of the operator who created it.
            Assert.Equal("超级管理员", (string)batch["MasterName"]);
            var list = "/Sys/SysTemp/CouponsListIndex?ps=10&sk=0&cNo=" + cNo;
            // All three new codes are 18 characters long and not yet sent.
            Assert.Equal(3, admin.Post(list)["Rows"].Count(c => ((string)c["cCode"]).Length == 18 && !(bool)c["cSendState"]));
            var a = Member("甲");
            var b = Member("乙");
            // The ids, Mobile and name values are posted in matching order, one of each per
            // member.
            var r = admin.Post("/Sys/SysTemp/CouponsSendSave", "ids", a.Id.ToString(), "ids", b.Id.ToString(), "date", "1700000000", "cNo", cNo,
                "Mobile", a.Mobile, "Mobile", b.Mobile, "name", "甲", "name", "乙");
            Assert.Equal("1", (string)r["Describe"]);
            var codes = admin.Post(list)["Rows"];
            foreach (var m in new[] { a, b })
            {
                // Each code sent is recorded with its mobile in cUser, and each mobile gets
                // exactly one code.
                var code = (string)One(codes, "cUser", m.Mobile)["cCode"];
                // cType 1 renders as the type text, the date as given, and the minimum spend with
                // two decimals: 50 becomes 50.00.
                AssertSent(admin, m.Mobile, "您获得代金劵，号码" + code + "，有效期2030-12-31，满50.00可用");
                // GetBycNo finds a code only together with the mobile it was sent to. The same
                // code with the other member's mobile returns empty text.
                Assert.Equal(cNo, (string)admin.Post("/Sys/SysTemp/GetBycNo?md=" + m.Mobile + "&cNo=" + code)["cNo"]);
                Assert.Equal("", admin.GetText("/Sys/SysTemp/GetBycNo?md=" + (m == a ? b : a).Mobile + "&cNo=" + code));
            }
            // Three codes were made and two were sent, so exactly one is still unsent. It matches
            // no mobile.
            var unsent = (string)codes.Single(c => !(bool)c["cSendState"])["cCode"];
            Assert.Equal("", admin.GetText("/Sys/SysTemp/GetBycNo?md=" + a.Mobile + "&cNo=" + unsent));
            // The batch is edited by Id, with a new name, type and minimum spend.
            admin.Post("/Sys/SysTemp/CouponsSave", "Id", (string)batch["Id"], "cName", name + "x", "cType", "2", "cPreNum", "3", "cMinconsumption", "60");
            var edited = One(admin.Post("/Sys/SysTemp/CouponsIndex?ps=100000&sk=0")["Rows"], "cNo", cNo);
            Assert.Equal(name + "x", (string)edited["cName"]);
            Assert.Equal(60m, (decimal)edited["cMinconsumption"]);
            // cIssuedNum stays at 2 after the edit: it counts the codes already sent, and the edit
            // does not reset it.
            Assert.Equal(2, (int)edited["cIssuedNum"]);
        }
    }
}
