/*
 * Integration tests that resolve services from the engine container and round-trip rows through
 * the test database: member levels, member cards, logs, guest purges, goods attributes, SMS
 * templates and sales reminders. A static constructor sets the database initializer and
 * initializes the engine once, so every test can call EngineContext.Current.Resolve. Most tests
 * mark their rows with GUID fragments, clock ticks or random numbers and then query by those
 * values, so rows already in the shared database do not change the counts they assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Goods;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Core.Domain.SmsClient;
using BrisaTec.Core.Infrastructure;
using BrisaTec.Data;
using BrisaTec.Services.Customers;
using BrisaTec.Services.Goods;
using BrisaTec.Services.Logging;
using BrisaTec.Services.SmsClient;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 服务层经引擎装配后读写 MariaDB（BRISATEC_CONN 指向测试库）
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Runs once for the class, before any test: the initializer is set first, then the engine
        /// is initialized.
        /// </summary>
        static ServiceTests()
        {
            System.Data.Entity.Database.SetInitializer(new BrisaTecDbInitializer());
            EngineContext.Initialize();
        }

        [Fact]
        public void Member_level_is_inserted_paged_and_deleted()
        {
            var service = EngineContext.Current.Resolve<IMemLevelService>();
            // An 8-character hex slice of a new GUID makes the name unique, so the name-filtered
            // page (index 0, size 10) holds exactly this level: TotalCount is 1 after the insert
            // and 0 after DeleteById.
            var name = "等级" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var level = new MemLevel { Id = Guid.NewGuid(), LevelName = name };
            service.InsertMemLevel(level);
            var page = service.GetAllMemLevels(name, 0, 10);
            Assert.Equal(1, page.TotalCount);
            Assert.Equal(level.Id, page.Single().Id);
            service.DeleteById(level.Id);
            Assert.Equal(0, service.GetAllMemLevels(name, 0, 10).TotalCount);
        }

        [Fact]
        public void Member_card_is_found_by_card_number()
        {
            var service = EngineContext.Current.Resolve<IMemCardService>();
            // Clock ticks make the card number unique, so GetByCardId can only return this card.
            var cardId = "T" + DateTime.Now.Ticks;
            service.InsertMemCard(new MemCard { Id = Guid.NewGuid(), CardId = cardId, CardName = "张三", CreateTime = DateTime.Now });
            var found = service.GetByCardId(cardId);
            Assert.NotNull(found);
            Assert.Equal("张三", found.CardName);
        }

        [Fact]
        public void Logger_writes_a_log_row_for_the_operator()
        {
            var logger = EngineContext.Current.Resolve<ILogger>();
            var master = Guid.NewGuid();
            var log = logger.InsertLog(master, LogLevel.Information, "服务测试", "完整信息");
            var saved = logger.GetLogById(log.Id);
            Assert.Equal(master, saved.MasterId);
            Assert.Equal("服务测试", saved.ShortMessage);
            // Filtering by the short message with no level finds the row. Adding Information still
            // finds it, while Error leaves it out, so the level argument narrows the result.
            Assert.Contains(logger.GetAllLogs(null, null, "服务测试", null, 0, 10), l => l.Id == log.Id);
            Assert.Contains(logger.GetAllLogs(null, null, "服务测试", LogLevel.Information, 0, 10), l => l.Id == log.Id);
            Assert.DoesNotContain(logger.GetAllLogs(null, null, "服务测试", LogLevel.Error, 0, 10), l => l.Id == log.Id);
        }

        [Fact]
        public void Guest_purge_deletes_only_guest_cards_registered_in_the_range()
        {
            var service = EngineContext.Current.Resolve<IMemCardService>();
            var day = new DateTime(2001, 1, 1);
            // Both this card and later use the card number 0000, which the test expects the purge
            // to treat as a guest; member has a unique number on the same day.
            var guest = new MemCard { Id = Guid.NewGuid(), CardId = "0000", CreateTime = day };
            var member = new MemCard { Id = Guid.NewGuid(), CardId = "T" + DateTime.Now.Ticks, CreateTime = day };
            var later = new MemCard { Id = Guid.NewGuid(), CardId = "0000", CreateTime = day.AddDays(2) };
            foreach (var card in new[] { guest, member, later })
                service.InsertMemCard(card);
            // The range runs from the fixed day to one day after it. guest (0000, on the day) is
            // deleted, member is kept because its number is not 0000, and later (0000, two days
            // after) falls outside the range, so the count is exactly 1.
            Assert.Equal(1, service.DeleteGuestCustomers(day, day.AddDays(1), false));
            Assert.Null(service.GetById(guest.Id));
            Assert.NotNull(service.GetById(member.Id));
            Assert.NotNull(service.GetById(later.Id));
            // Only later needs removing here, because the purge already deleted guest.
            service.DeleteCustomer(later);
        }

        [Fact]
        public void Goods_attributes_batch_update_replaces_only_that_goods_attributes()
        {
            var service = EngineContext.Current.Resolve<IGoodsAttributeService>();
            // The upper bound of Next is exclusive, so goods is at most int.MaxValue - 2 and goods
            // + 1 cannot overflow. The neighbouring id shows that BatchUpdate leaves other goods
            // alone.
            var goods = new Random().Next(1000000, int.MaxValue - 1);
            var other = new GoodsAttr { Id = Guid.NewGuid(), GoodsId = goods + 1 };
            service.InsertGoodsAttribute(new GoodsAttr { Id = Guid.NewGuid(), GoodsId = goods });
            service.InsertGoodsAttribute(other);
            var replacement = new GoodsAttr { Id = Guid.NewGuid(), GoodsId = goods };
            // Afterwards goods holds only the replacement, since the first attribute is gone,
            // while goods + 1 still holds other.
            service.BatchUpdate(new List<GoodsAttr> { replacement });
            Assert.Equal(replacement.Id, service.GetAllGoodsAttribute(0, 10, goods).Single().Id);
            Assert.Equal(other.Id, service.GetAllGoodsAttribute(0, 10, goods + 1).Single().Id);
        }

        [Fact]
        public void Sms_templates_are_found_by_their_code()
        {
            var service = EngineContext.Current.Resolve<ISysTempService>();
            var temp = new SysTemp { Id = Guid.NewGuid(), TempCode = new Random().Next(1000000, int.MaxValue), TempName = "模板" };
            service.InsertSysTemp(temp);
            // Searching by the numeric code as text finds the template, but searching by its name
            // returns nothing, so the expected matching is on the code.
            Assert.Equal(temp.Id, service.GetAllSysTemps(temp.TempCode.ToString(), 0, 10).Single().Id);
            Assert.Empty(service.GetAllSysTemps("模板", 0, 10));
        }

        [Fact]
        public void Sales_reminders_list_the_orders_whose_own_amount_or_quantity_passes()
        {
            var orders = EngineContext.Current.Resolve<IRepository<OrderLog>>();
            var reminds = EngineContext.Current.Resolve<IRepository<Remind>>();
            // big passes all three reminders inserted below. Its amount 20000000 exceeds 10000000
            // and also equals 20000000, and its quantity 30000 exceeds 20000. The second order
            // (amount 1, quantity 1) passes none of them.
            var big = new OrderLog { Id = Guid.NewGuid(), BillCode = "TX" + DateTime.Now.Ticks, DiscountMoney = 20000000m, TotalNum = 30000m, CreateTime = DateTime.Now };
            orders.Insert(big);
            orders.Insert(new OrderLog { Id = Guid.NewGuid(), BillCode = "TS" + DateTime.Now.Ticks, DiscountMoney = 1m, TotalNum = 1m, CreateTime = DateTime.Now });
            // 按销售额大于、等于，按数量大于
            foreach (var r in new[] { new[] { "0", "0", "10000000" }, new[] { "0", "2", "20000000" }, new[] { "1", "0", "20000" } })
                reminds.Insert(new Remind { Id = Guid.NewGuid(), Title = "销售提醒", RemindType = (int)RemindType.XiaoshouRemind, Content = r[0], Condition = r[1], TimeInfo = r[2] });
            // Each entry is expected to hold a message at index 0 and an order id at index 1.
            // Keeping only big's id ignores other orders in the database, and the ordinal sort
            // makes the check independent of the order the service returns.
            var tx = EngineContext.Current.Resolve<IOrderLogService>().GetAllXiaoshouTX();
            Assert.Equal(new[] { "销售总数量大于自定义设置的有1条", "销售额大于自定义设置的有1条", "销售额等于自定义设置的有1条" },
                tx.Where(t => t[1] == big.Id.ToString()).Select(t => t[0]).OrderBy(t => t, StringComparer.Ordinal));
        }
    }
}
