/*
 * Drives the member-facing interface end to end: each test seeds rows straight into the test
 * database, calls Interface/Index?fun=... through one shared admin Site, and checks both the JSON
 * answer and the rows the server wrote. Fun and Query turn a member login (card number, password)
 * plus name/value pairs into a GET and parse its body. Save and Member seed a level and an
 * existing member holding 500 points, and Uniq keeps every seeded card, mobile and WeChat id
 * unique across runs. Results are codes such as 1, 2, 3 or "-1", so each test pairs a success with
 * the refusals around it.
 */
using System;
using System.IO;
using System.Linq;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 会员（微信）接口 Interface/Index?fun=...、其公开动作与会员照片上传 Test/Example
    /// </summary>
    public class InterfaceTests
    {
        /// <summary>
        /// One admin site, built by Site.Admin the first time any test needs it and then reused by
        /// every test in the class, so member calls all travel on the same operator session.
        /// </summary>
        static readonly Lazy<Site> Operator = new Lazy<Site>(Site.Admin);

        /// <summary>
        /// A static constructor runs before the class is first used, so the initializer is set
        /// before Save or any test opens a BrisaTecObjectContext.
        /// </summary>
        static InterfaceTests()
        {
            System.Data.Entity.Database.SetInitializer(new BrisaTecDbInitializer());
        }

        static string Uniq()
        {
            // First 10 hex characters of a new GUID, enough to keep card numbers, level names and
            // WeChat ids from colliding with rows left by earlier runs.
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// 会员端调用：会员卡号与密码放在 name、pwd，沿用操作员的 cookie u
        /// </summary>
        static JToken Fun(string name, string pwd, string fun, params string[] nameValues)
        {
            // The body is parsed as JSON whatever its shape, so callers cast the token themselves:
            // (int) for numeric codes, (string) for answers such as "-1", or index it for objects.
            return JToken.Parse(Operator.Value.GetText(Query(name, pwd, fun, nameValues)));
        }

        static string Query(string name, string pwd, string fun, params string[] nameValues)
        {
            // Only name, pwd and the values are escaped; fun and the parameter names go in as
            // written, so they must already be URL-safe.
            var q = "/Interface/Index?fun=" + fun + "&name=" + Uri.EscapeDataString(name) + "&pwd=" + Uri.EscapeDataString(pwd);
            // nameValues is read in pairs (name at even index, value at the next), so an odd count
            // throws at i + 1. Example: Query("c", "p", "modelmem", "MemWeChat", "wx1") gives
            // /Interface/Index?fun=modelmem&name=c&pwd=p&MemWeChat=wx1.
            for (int i = 0; i < nameValues.Length; i += 2)
                q += "&" + nameValues[i] + "=" + Uri.EscapeDataString(nameValues[i + 1]);
            return q;
        }

        static T Save<T>(T entity) where T : class
        {
            // Each call uses its own context and commits at once, so the row is visible to the
            // site before the next request; the caller must set Id, as nothing here assigns it.
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                db.Set<T>().Add(entity);
                db.SaveChanges();
            }
            return entity;
        }

        /// <summary>
        /// 一个等级与一位已有会员（积分 500，微信号 wx...），接口须先以会员身份登录
        /// </summary>
        static MemCard Member(out MemLevel level)
        {
            // Reading Operator.Value here makes sure the admin site exists before any member call
            // that relies on its session.
            var operatorSite = Operator.Value;
            var u = Uniq();
            // The level gets a unique name and picture path so later profile checks can compare
            // LevelName and MemLevelPurl exactly.
            level = Save(new MemLevel { Id = Guid.NewGuid(), LevelName = "金卡" + u, MemLevelPurl = "/lv/" + u + ".png" });
            // The member logs in with CardId and PassWord, and MicroLetterId is the WeChat id
            // passed as MemWeChat; 500 points is the balance the redemption test spends from.
            return Save(new MemCard { Id = Guid.NewGuid(), CardId = "I" + u, CardName = "老会员" + u, PassWord = "pw" + u, Level = level.Id,
                MicroLetterId = "wx" + u, Mobile = "139" + u, Point = 500, CreateTime = DateTime.Now });
        }

        [Fact]
        public void Addmem_registers_members_once_each_and_they_log_in_with_the_default_password()
        {
            MemLevel level;
            var m = Member(out level);
            var a = "A" + Uniq();
            var b = "B" + Uniq();
            var pwd = "d" + Uniq();
            // The default password exists only inside this block, and members registered here must
            // log in with it afterwards.
            using (Settings.Set("MemberDefaultPassword", pwd))
            {
                Assert.Equal(1, (int)Fun(m.CardId, m.PassWord, "addmem", "Mobile", a, "MemLevelid", level.Id.ToString(), "UserName", "新会员", "MemWeChat", "wx" + a));
                Assert.Equal(1, (int)Fun(m.CardId, m.PassWord, "addmem", "Mobile", b, "MemLevelid", level.Id.ToString(), "UserName", "另一位" + b, "MemWeChat", "wx" + b));
                // A second registration with mobile a answers 2, while each first registration
                // answers 1.
                Assert.Equal(2, (int)Fun(m.CardId, m.PassWord, "addmem", "Mobile", a, "MemLevelid", level.Id.ToString(), "UserName", "重复", "MemWeChat", "wx" + a));
            }
            // "123" is not the default password, so the login for the new member is refused with
            // "-1".
            Assert.Equal("-1", (string)Fun(a, "123", "modelmem", "MemWeChat", "wx" + a));
            var profile = Fun(a, pwd, "modelmem", "MemWeChat", "wx" + a);
            Assert.Equal(a, (string)profile["CardId"]);
            Assert.Equal("新会员", (string)profile["CardName"]);
            Assert.Equal("男", (string)profile["Sex"]);
            Assert.Equal(level.LevelName, (string)profile["LevelName"]);
            Assert.Equal(level.MemLevelPurl, (string)profile["MemLevelPurl"]);
            // Registration starts the member at 0 points and with the sex the profile shows by
            // default.
            Assert.Equal(0m, (decimal)profile["Point"]);
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
                Assert.True(db.Set<Log>().Any(l => l.ShortMessage == "会员添加成功" && l.FullMessage == "会员另一位" + b + "添加成功！"));
        }

        [Fact]
        public void Smem_links_the_referrer_and_the_member_shows_in_RefererCard_tree()
        {
            MemLevel level;
            var root = Member(out level);
            var child = "C" + Uniq();
            var grandchild = "G" + Uniq();
            // The referrer is found through MemWeChat, here the root member's WeChat id.
            Assert.Equal(1, (int)Fun(root.CardId, root.PassWord, "smem", "Mobile", child, "MemLevelid", level.Id.ToString(), "UserName", "下线", "MemWeChat", root.MicroLetterId));
            // 新会员的微信号即其手机号
            Assert.Equal(1, (int)Fun(root.CardId, root.PassWord, "smem", "Mobile", grandchild, "MemLevelid", level.Id.ToString(), "UserName", "再下线", "MemWeChat", child));
            // A MemWeChat that matches no member answers 3 rather than registering.
            Assert.Equal(3, (int)Fun(root.CardId, root.PassWord, "smem", "Mobile", "N" + Uniq(), "MemLevelid", level.Id.ToString(), "UserName", "无人推荐", "MemWeChat", "nobody" + Uniq()));
            // Reusing the child's mobile answers 2, as in addmem.
            Assert.Equal(2, (int)Fun(root.CardId, root.PassWord, "smem", "Mobile", child, "MemLevelid", level.Id.ToString(), "UserName", "重复", "MemWeChat", root.MicroLetterId));
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
                Assert.Equal(db.Set<Master>().Single(x => x.MasterAccount == "admin").Id, db.Set<MemCard>().Single(x => x.CardId == child).MasterId);
            // RefererCard returns the root as an object whose children nest by referral: root,
            // then child, then grandchild, each child naming its parent.
            var tree = JToken.Parse(Operator.Value.GetText("/Member/Member/RefererCard?id=" + root.CardId));
            Assert.Equal(root.CardName, (string)tree["name"]);
            var first = tree["children"].Single();
            Assert.Equal("下线", (string)first["name"]);
            Assert.Equal(root.CardName, (string)first["parent"]);
            Assert.Equal("再下线", (string)first["children"].Single()["name"]);
        }

        [Fact]
        public void Updatemodelmem_edits_the_profile_that_modelmem_shows()
        {
            MemLevel level;
            var m = Member(out level);
            // The birthday goes in as three fields and comes back split over Birthday, Bmonth and
            // Bday.
            Assert.Equal(1, (int)Fun(m.CardId, m.PassWord, "updatemodelmem", "MemWeChat", m.MicroLetterId, "CardName", "改名",
                "Sex", "女", "BirthdayYear", "1990", "BirthdayMonth", "5", "BirthdayDay", "6", "Address", "北京路1号"));
            var p = Fun(m.CardId, m.PassWord, "modelmem", "MemWeChat", m.MicroLetterId);
            Assert.Equal("改名", (string)p["CardName"]);
            Assert.Equal("女", (string)p["Sex"]);
            Assert.Equal(new[] { "1990", "5", "6" }, new[] { (string)p["Birthday"], (string)p["Bmonth"], (string)p["Bday"] });
            Assert.Equal("北京路1号", (string)p["Address"]);
            // Mobile was not sent, so the update must leave the seeded value in place.
            Assert.Equal(m.Mobile, (string)p["Mobile"]);
            // 别的会员的微信号：不能看，也不能改
            var other = Member(out level);
            // Logging in as m but naming another member's WeChat id is refused both for reading
            // ("-1" as a string) and for updating (-1 as a number).
            Assert.Equal("-1", (string)Fun(m.CardId, m.PassWord, "modelmem", "MemWeChat", other.MicroLetterId));
            Assert.Equal(-1, (int)Fun(m.CardId, m.PassWord, "updatemodelmem", "MemWeChat", other.MicroLetterId, "CardName", "改名"));
            // The other member's name is read with its own login to show the refused update
            // changed nothing.
            Assert.Equal(other.CardName, (string)Fun(other.CardId, other.PassWord, "modelmem", "MemWeChat", other.MicroLetterId)["CardName"]);
        }

        [Fact]
        public void Updatepwd_refuses_a_wrong_old_password_then_only_the_new_one_logs_in()
        {
            MemLevel level;
            var m = Member(out level);
            // A wrong old password (Lpwd) answers 2 and leaves the password as it was.
            Assert.Equal(2, (int)Fun(m.CardId, m.PassWord, "updatepwd", "MemWeChat", m.MicroLetterId, "Lpwd", "wrong", "NewPwd", "x"));
            Assert.Equal(1, (int)Fun(m.CardId, m.PassWord, "updatepwd", "MemWeChat", m.MicroLetterId, "Lpwd", m.PassWord, "NewPwd", "New" + m.PassWord));
            // After the change the old password is refused and only "New" + old password logs in.
            Assert.Equal("-1", (string)Fun(m.CardId, m.PassWord, "modelmem", "MemWeChat", m.MicroLetterId));
            Assert.Equal(m.CardId, (string)Fun(m.CardId, "New" + m.PassWord, "modelmem", "MemWeChat", m.MicroLetterId)["CardId"]);
        }

        [Fact]
        public void Stockorder_redeems_a_listed_gift_for_points_and_writes_gift_log_and_list()
        {
            MemLevel level;
            var m = Member(out level);
            // A gift costs 100 points with 5 in stock; CreateTime is a year ahead, and giftgoods
            // is expected to list it.
            var gift = Save(new GoodsInfo { Id = Guid.NewGuid(), GoodsName = "礼品" + Uniq(), GoodsId = "G" + Uniq(), GoodsType = 1, IsGift = 1,
                ExchangePoint = 100, Count = 5, CreateTime = DateTime.Now.AddYears(1) });
            var listed = Fun(m.CardId, m.PassWord, "giftgoods", "page", "0", "rows", "10")["Data"];
            Assert.Contains(listed, g => (string)g["GoodsName"] == gift.GoodsName);
            // Two gifts at 100 points each: 500 − 2 × 100 = 300 points left.
            Assert.Equal(1, (int)Fun(m.CardId, m.PassWord, "stockorder", "CardID", m.CardId, "GiftPoint", "100", "ExcNum", "2", "CardName", m.CardName,
                "MemID", m.Id.ToString(), "MemName", "收货人", "Mobile", m.Mobile, "Address", "北京路1号", "GiftCode", gift.GoodsId,
                "GiftID", gift.Id.ToString(), "GiftName", gift.GoodsName, "GiftType", "1"));
            Assert.Equal(300m, (decimal)Fun(m.CardId, m.PassWord, "modelmem", "MemWeChat", m.MicroLetterId)["Point"]);
            // 别人的卡号、超过现有积分：不兑换
            var other = Member(out level);
            // The shortened order omits delivery details, since these calls are expected to be
            // refused before anything is saved.
            Func<string, string, int> order = (card, num) => (int)Fun(m.CardId, m.PassWord, "stockorder", "CardID", card, "GiftPoint", "100", "ExcNum", num,
                "MemID", m.Id.ToString(), "GiftID", gift.Id.ToString(), "GiftType", "1");
            // CardID naming another member's card answers -1 even though m is logged in.
            Assert.Equal(-1, order(other.CardId, "1"));
            // Four gifts need 400 points but only 300 remain, so the order answers 2 and no points
            // move.
            Assert.Equal(2, order(m.CardId, "4"));
            Assert.Equal(500m, (decimal)Fun(other.CardId, other.PassWord, "modelmem", "MemWeChat", other.MicroLetterId)["Point"]);
            Assert.Equal(300m, (decimal)Fun(m.CardId, m.PassWord, "modelmem", "MemWeChat", m.MicroLetterId)["Point"]);
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                // Single also proves the refused orders wrote no extra GiftLog.
                var log = db.Set<GiftLog>().Single(g => g.MemId == m.Id);
                Assert.Equal(new object[] { m.CardId, 2m, 200m, "收货人", "北京路1号" }, new object[] { log.CardId, log.ExcNum, log.ExcPoint, log.Name, log.Address });
                var line = db.Set<GiftList>().Single(g => g.GiftId == gift.Id);
                // The list line shares the log's BillCode, and GiftPoint holds the total 200 for
                // both gifts, not the 100 unit price.
                Assert.Equal(new object[] { log.BillCode, gift.GoodsName, 200m, 2m, 1 }, new object[] { line.BillCode, line.GiftName, line.GiftPoint, line.ExcNum, line.GiftType });
            }
        }

        [Fact]
        public void Member_reads_notices_messages_classes_activities_and_orders()
        {
            MemLevel level;
            var m = Member(out level);
            // A random type of at least 100000 keeps the type-filtered notice list down to the
            // single notice saved here.
            var type = new Random().Next(100000, int.MaxValue);
            var notice = Save(new WeixinNotice { Id = Guid.NewGuid(), Type = type, CreateTime = DateTime.Now });
            var cls = Save(new GoodsClass { Id = Guid.NewGuid(), ClassName = "分类" + Uniq() });
            var act = Save(new Activity { Id = Guid.NewGuid(), ActName = "活动" + Uniq(), ActType = 1 });
            // An order on 5 March 2024 is grouped by month as 202403 and by day as the formatted
            // date checked below.
            Save(new OrderLog { Id = Guid.NewGuid(), MemId = m.Id, CardId = m.CardId, BillCode = "B" + Uniq(), IsResting = 1, TotalMoney = 9.5m, CreateTime = new DateTime(2024, 3, 5, 10, 0, 0) });
            Assert.Equal(notice.Id, (Guid)Fun(m.CardId, m.PassWord, "getWeixinNotice", "page", "0", "rows", "10", "type", type.ToString())["Data"].Single()["Id"]);
            // addWeixinMessage answers 1 under Data, and the stored message is read back by the
            // same WeChat id.
            Assert.Equal(1, (int)Fun(m.CardId, m.PassWord, "addWeixinMessage", "nickname", "昵称", "content", "分享内容", "MemWeChat", m.MicroLetterId)["Data"]);
            var msg = Fun(m.CardId, m.PassWord, "getWeixinMessage", "MemWeChat", m.MicroLetterId, "page", "0", "rows", "10")["Data"].Single();
            Assert.Equal(new[] { "昵称", "分享内容" }, new[] { (string)msg["Name"], (string)msg["Content"] });
            Assert.Contains(Fun(m.CardId, m.PassWord, "GoodsClasslist"), c => (string)c["ClassName"] == cls.ClassName);
            Assert.Contains(Fun(m.CardId, m.PassWord, "getActivityinfo"), a => (string)a["ActName"] == act.ActName);
            var orders = Fun(m.CardId, m.PassWord, "getorderlog", "page", "0", "rows", "10", "memID", m.Id.ToString())["Data"];
            Assert.Equal(202403, (int)orders["DataItemMonth"].Single());
            var item = orders["DataItem"].Single()["DataItem"];
            Assert.Equal("2024年03月05日", (string)item["Days"]);
            Assert.Equal(9.5m, (decimal)item["Data"].Single()["TotalMoney"]);
            // 没有积分记录的会员，不带 datetimemonth
            Assert.Empty(Fun(m.CardId, m.PassWord, "getpoint", "page", "0", "rows", "10", "memID", m.Id.ToString())["Data"]["DataItem"]);
        }

        [Fact]
        public void Public_actions_answer_without_a_member_login()
        {
            // A new Site has no login, so these actions are called directly rather than through
            // Index with name and pwd.
            var anonymous = new Site();
            var we = "wx" + Uniq();
            var type = new Random().Next(100000, int.MaxValue);
            var notice = Save(new WeixinNotice { Id = Guid.NewGuid(), Type = type, CreateTime = DateTime.Now });
            Assert.Equal("1", anonymous.GetText("/Interface/AddWeixinMessage?nickname=n&content=c&MemWeChat=" + we));
            // Without a login the message list comes back as a bare array, not wrapped in Data.
            var list = JToken.Parse(anonymous.GetText("/Interface/getWeixinMessage?page=0&rows=10&MemWeChat=" + we));
            Assert.Equal("c", (string)list.Single()["Content"]);
            Assert.Equal(notice.Id, (Guid)JToken.Parse(anonymous.GetText("/Interface/getWeixinNotice?page=0&rows=10&type=" + type)).Single()["Id"]);
            // These two calls are made without a login; their bodies are not checked.
            anonymous.GetText("/Interface/GoodsClasslist");
            anonymous.GetText("/Interface/Activitylist");
        }

        [Fact]
        public void Wrong_password_answers_minus_one_or_zero_and_missing_fun_name_pwd_is_refused()
        {
            MemLevel level;
            var m = Member(out level);
            // Both a wrong password and an unknown card number answer "-1".
            Assert.Equal("-1", (string)Fun(m.CardId, "wrong", "modelmem", "MemWeChat", m.MicroLetterId));
            Assert.Equal("-1", (string)Fun("nobody" + Uniq(), m.PassWord, "modelmem", "MemWeChat", m.MicroLetterId));
            // 库按不区分大小写比较，密码只差大小写时回答 "0"
            Assert.Equal("0", (string)Fun(m.CardId, m.PassWord.ToUpper(), "modelmem", "MemWeChat", m.MicroLetterId));
            // Each query leaves out exactly one of fun, name and pwd, and each must fail with
            // status 500 and the same message.
            foreach (var q in new[] { "name=" + m.CardId + "&pwd=" + m.PassWord, "fun=modelmem&pwd=" + m.PassWord, "fun=modelmem&name=" + m.CardId })
            {
                var r = Operator.Value.Get("/Interface/Index?" + q);
                Assert.Equal(500, (int)r.StatusCode);
                Assert.Contains("fun或者name或则pwd参数未提供", r.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void Photo_data_url_is_saved_under_memimg_and_its_url_serves_the_picture()
        {
            byte[] png;
            // A 3 × 2 bitmap with one red pixel at (1, 1), encoded as PNG, gives a picture whose
            // size and pixel can be checked after the round trip.
            using (var bmp = new System.Drawing.Bitmap(3, 2))
            using (var ms = new MemoryStream())
            {
                bmp.SetPixel(1, 1, System.Drawing.Color.Red);
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                png = ms.ToArray();
            }
            var site = new Site();
            // The picture goes up as a base64 data URL in the data field, and the answer is the
            // site-relative URL of the saved file.
            var url = (string)site.Post("/Test/Example", "data", "data:image/png;base64," + Convert.ToBase64String(png));
            Assert.StartsWith("/uploads/memimg/", url);
            // The URL's file name must exist on disk under uploads/memimg in the site folder.
            Assert.True(File.Exists(Path.Combine(Site.Dir, "uploads", "memimg", Path.GetFileName(url))));
            var r = site.Get(url);
            Assert.Equal(200, (int)r.StatusCode);
            Assert.Equal("image/png", r.Content.Headers.ContentType.MediaType);
            // PNG is lossless, so the red pixel can be compared exactly by ARGB value.
            using (var served = new System.Drawing.Bitmap(new MemoryStream(r.Content.ReadAsByteArrayAsync().Result)))
            {
                Assert.Equal(new[] { 3, 2 }, new[] { served.Width, served.Height });
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), served.GetPixel(1, 1).ToArgb());
            }
        }
    }
}
