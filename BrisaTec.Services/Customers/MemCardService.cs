/*
 * Reads and writes membership cards through an injected repository, mostly by building composable
 * query chains on its Table and then paging, materializing or taking the first match. Many
 * listings leave out the card numbered 0000, the card that DeleteGuestCustomers treats as the
 * guest card. RefererCard opens its own object context and recurses through CircleAdd along the
 * ExtTree column to build a tree of cards. GetAllHuyuanTX reads member reminder rules from a
 * second repository and runs one card query per rule. No state is kept between calls beyond the
 * injected dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Data;
using BrisaTec.Services.Events;
using BrisaTec.Core.Domain.Setup;
using System.Data;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// Customer service
    /// </summary>
    public class MemCardService :  IMemCardService
    {
        #region Constants
        /// <summary>
        /// Key formats with a single {0} placeholder; CUSTOMERROLES_PATTERN_KEY is the shared
        /// prefix of the three formats, so one prefix match covers all of them.
        /// </summary>
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields

        /// <summary>
        /// Every member card query and write in this class goes through this repository, except the
        /// raw SQL that RefererCard and CircleAdd run on their own context.
        /// </summary>
        private readonly IRepository<MemCard> _memCardRepository;
        private readonly IRepository<MemLevel> _memLevelRepository;
        private readonly IEventPublisher _eventPublisher;
        /// <summary>
        /// Holds the reminder rules that GetAllHuyuanTX reads.
        /// </summary>
        private readonly IRepository<Remind> _RemindRepository;

        #endregion

        #region Ctor

        /// <summary>
        /// Stores the dependencies without null checks, so a missing repository only fails on its
        /// first use.
        /// </summary>
        public MemCardService(
            IRepository<MemCard> memCardRepository,
            IRepository<MemLevel> memLevelRepository,
            IEventPublisher eventPublisher,IRepository<Remind> RemindRepository)
        {
            this._RemindRepository = RemindRepository;
            this._memCardRepository = memCardRepository;
            this._memLevelRepository = memLevelRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets all customers
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Customer collection</returns>
        public virtual IPagedList<MemCard> GetAllCustomers(string cardId,string cardName,
            int pageIndex, int pageSize)
        {
            var query = _memCardRepository.Table;
            // The literal text "undefined" is handled like a null or empty value, so any of the
            // three leaves the card number filter off; the same rule applies to cardName below.
            if (!String.IsNullOrEmpty(cardId) && cardId != "undefined")
                query = query.Where(c => c.CardId == cardId);
            if (!String.IsNullOrEmpty(cardName)&&cardName!="undefined")
                query = query.Where(c => c.CardName == cardName);
            // Drops the 0000 card from every page, whatever the filters are.
            query = query.Where(c => c.CardId != "0000");
            // Sorting newest first comes before paging, so each page is a consecutive slice of
            // that order.
            query = query.OrderByDescending(c => c.CreateTime);
            var cards = new PagedList<MemCard>(query, pageIndex, pageSize);
            return cards;
        }

        public virtual IPagedList<MemCard> GetOnlineCustomers(DateTime lastActivityFromUtc,
            int[] customerRoleIds, int pageIndex, int pageSize)
        {
            var query = _memCardRepository.Table;
            // Pages over every card except 0000, with no ordering applied before paging.
            query = query.Where(c => c.CardId != "0000");
            var cards = new PagedList<MemCard>(query, pageIndex, pageSize);
            return cards;
        }

        public List<MemCard> ComprehensiveLog(DateTime? start, DateTime? end)
        {
            var query = _memCardRepository.Table;
            // Both bounds are inclusive, so a card created exactly at start or at end is returned.
            query = query.Where(c => c.CreateTime >= start);
            query = query.Where(c => c.CreateTime <= end);
            query.GroupBy(c => c.Level);
            // The result comes back in no specified order.
            return query.ToList();
        }

        /// <summary>
        /// Gets customers by customer role identifier
        /// </summary>
        /// <param name="customerRoleId">Customer role identifier</param>
        /// <param name="showHidden">A value indicating whether to load deleted customers</param>
        /// <returns>Customers</returns>
        public virtual IList<MemCard> GetCustomersByCustomerRoleId(int customerRoleId,
            bool showHidden = false)
        {
            return null;
        }

        /// <summary>
        /// Delete a customer
        /// </summary>
        /// <param name="customer">Customer</param>
        public virtual void DeleteCustomer(MemCard customer)
        {
            // Hands the card straight to the repository; unlike InsertCustomer and UpdateCustomer
            // there is no null check here.
            _memCardRepository.Delete(customer);
        }

        public virtual List<MemCard> GetAllPassDate(DateTime date)
        {
            List<MemCard> cards = new List<MemCard>();
          var query = _memCardRepository.Table;
          // PassDate must be strictly earlier than date; a card whose PassDate equals date is not
          // returned.
          query = query.Where(c => c.PassDate<date);
          query = query.OrderByDescending(c => c.CreateTime);
          cards = query.ToList();
            return cards;
        }
       
        /// <summary>
        /// Gets a customer
        /// </summary>
        /// <param name="customerId">Customer identifier</param>
        /// <returns>A customer</returns>
        public virtual MemCard GetCustomerById(Guid customerId)
        {
            // The empty Guid returns null without a repository call.
            if (customerId == Guid.Empty) return null;

            return _memCardRepository.GetById(customerId);
        }

        /// <summary>
        /// Get customers by identifiers
        /// </summary>
        /// <param name="customerIds">Customer identifiers</param>
        /// <returns>Customers</returns>
        public virtual IList<MemCard> GetCustomersByIds(Guid[] customerIds)
        {
            // A null or empty array gives an empty list, not null, so callers can enumerate the
            // result directly.
            if (customerIds == null || customerIds.Length == 0)
                return new List<MemCard>();

            // One query fetches all matching cards at once; the rows come back in database order,
            // not in the order of customerIds.
            var query = from c in _memCardRepository.Table
                where customerIds.Contains(c.Id)
                select c;
            var cards = query.ToList();
            //sort by passed identifiers
            var sortedCustomers = new List<MemCard>();
            // Rebuilds the list in the order of the ids passed in. Ids with no card are skipped,
            // and a repeated id adds the same card twice; for ids [B, X, A] where X has no card
            // the result is [B, A]. Find scans the fetched list each time, so the cost grows with
            // ids times cards.
            foreach (var id in customerIds)
            {
                var customer = cards.Find(x => x.Id == id);
                if (customer != null)
                    sortedCustomers.Add(customer);
            }
            return sortedCustomers;
        }

        /// <summary>
        /// Gets a customer by GUID
        /// </summary>
        /// <param name="customerGuid">Customer GUID</param>
        /// <returns>A customer</returns>
        public virtual MemCard GetCustomerByGuid(Guid customerGuid)
        {
           
            return null;
        }

        /// <summary>
        /// Gets a customer by email
        /// </summary>
        /// <param name="email">Email</param>
        /// <returns>A customer</returns>
        public virtual MemCard GetCustomerByEmail(string email)
        {
            // Null, empty or whitespace-only input returns null before any query runs.
            if (String.IsNullOrWhiteSpace(email))
                return null;

            // Ordering by Id makes FirstOrDefault pick the card with the lowest Id in database
            // order when several cards share the email.
            var query = from c in _memCardRepository.Table
                orderby c.Id
                where c.Email == email
                select c;
            var card = query.FirstOrDefault();
            return card;
        }

        /// <summary>
        /// Gets a customer by system name
        /// </summary>
        /// <param name="systemName">System name</param>
        /// <returns>A customer</returns>
        public virtual MemCard GetCustomerBySystemName(string systemName)
        {
            if (String.IsNullOrWhiteSpace(systemName))
                return null;

            // Matches the system name against CardName with exact equality; ordering by Id decides
            // which card wins when names repeat.
            var query = from c in _memCardRepository.Table
                        orderby c.Id
                        where c.CardName == systemName
                        select c;
            var card = query.FirstOrDefault();
            return card;
        }

        /// <summary>
        /// Gets a customer by username
        /// </summary>
        /// <param name="username">Username</param>
        /// <returns>A customer</returns>
        public virtual MemCard GetCustomerByUsername(string username)
        {
            if (String.IsNullOrWhiteSpace(username))
                return null;

            // Uses the same CardName filter as GetCustomerBySystemName, so both methods return the
            // same card for the same text.
            var query = from c in _memCardRepository.Table
                orderby c.Id
                where c.CardName == username
                select c;
            var card = query.FirstOrDefault();
            return card;
        }

        /// <summary>
        /// Get customers by language identifier
        /// </summary>
        /// <param name="languageId">Language identifier</param>
        /// <returns>Customers</returns>
        public virtual IList<MemCard> GetCustomersByLanguageId(int languageId)
        {
            // Loads every card, ordered by Id, into memory in one query.
            var query = _memCardRepository.Table;
            query = query.OrderBy(c => c.Id);
            var cards = query.ToList();
            return cards;
        }

        /// <summary>
        /// Get customers by currency identifier
        /// </summary>
        /// <param name="currencyId">Currency identifier</param>
        /// <returns>Customers</returns>
        public virtual IList<MemCard> GetCustomersByCurrencyId(int currencyId)
        {
            // Loads every card in no specified order.
            var query = _memCardRepository.Table;
            var cards = query.ToList();
            return cards;
        }

        /// <summary>
        /// Insert guest customer
        /// </summary>
        /// <returns>Customer</returns>
        public virtual MemCard InsertGuestCustomer()
        {
            return null;
        }

        /// <summary>
        /// Inserts a customer
        /// </summary>
        /// <param name="customer">Customer</param>
        public virtual void InsertCustomer(MemCard customer)
        {
            // Throws ArgumentNullException naming the parameter before the repository is touched.
            if (customer == null)
                throw new ArgumentNullException("customer");

            _memCardRepository.Insert(customer);
        }

        /// <summary>
        /// Updates the customer
        /// </summary>
        /// <param name="customer">Customer</param>
        public virtual void UpdateCustomer(MemCard customer)
        {
            // Same null guard as InsertCustomer; ResetCheckoutData relies on this method to save
            // the card.
            if (customer == null)
                throw new ArgumentNullException("customer");

            _memCardRepository.Update(customer);
        }

        /// <summary>
        /// Reset data required for checkout
        /// </summary>
        /// <param name="customer">Customer</param>
        /// <param name="clearCouponCodes">A value indicating whether to clear coupon code</param>
        /// <param name="clearCheckoutAttributes">A value indicating whether to clear selected checkout attributes</param>
        /// <param name="clearRewardPoints">A value indicating whether to clear "Use reward points" flag</param>
        /// <param name="clearShippingMethod">A value indicating whether to clear selected shipping method</param>
        /// <param name="clearPaymentMethod">A value indicating whether to clear selected payment method</param>
        public virtual void ResetCheckoutData(MemCard customer,
            bool clearCouponCodes = false, bool clearCheckoutAttributes = false,
            bool clearRewardPoints = true, bool clearShippingMethod = true,
            bool clearPaymentMethod = true)
        {
            // This guard throws without a parameter name, unlike the one in UpdateCustomer.
            if (customer == null)
                throw new ArgumentNullException();

            // Saving goes through UpdateCustomer, which checks for null again before calling the
            // repository.
            UpdateCustomer(customer);
        }

        /// <summary>
        /// Delete guest customer records
        /// </summary>
        /// <param name="registrationFrom">Customer registration from; null to load all customers</param>
        /// <param name="registrationTo">Customer registration to; null to load all customers</param>
        /// <param name="onlyWithoutShoppingCart">A value indicating whether to delete customers only without shopping cart</param>
        /// <returns>Number of deleted customers</returns>
        public virtual int DeleteGuestCustomers(DateTime? registrationFrom,
            DateTime? registrationTo, bool onlyWithoutShoppingCart)
        {
            //散客卡（卡号0000），按登记时间筛选
            var query = _memCardRepository.Table.Where(c => c.CardId == "0000");
            // Each bound is applied only when it has a value and is inclusive; with both null
            // every 0000 card is selected.
            if (registrationFrom.HasValue)
                query = query.Where(c => c.CreateTime >= registrationFrom);
            if (registrationTo.HasValue)
                query = query.Where(c => c.CreateTime <= registrationTo);
            // The cards are loaded into a list before any deletion, so the loop works on a fixed
            // set and not on a live query while rows are removed.
            var cards = query.ToList();
            int num = 0;
            // Cards are deleted one repository call at a time and num counts only calls that
            // returned. An exception ends the loop and reaches the caller, and cards deleted
            // before it are not rolled back by this method.
            foreach (var card in cards)
            {
                try
                {
                    _memCardRepository.Delete(card);
                    num++;
                }
                catch (Exception)
                {
                    // A bare throw passes the exception on with its original stack trace.
                    throw;
                }
            }
            
            return num;
        }

        #endregion
        /// <summary>
        /// 创建会员集算信息
        /// </summary>
        /// <param name="memCard">实体</param>
        public void InsertMemCard(MemCard memCard)
        {
            // No null check here, unlike InsertCustomer; a null card goes to the repository as is.
            _memCardRepository.Insert(memCard);
        }
       
        /// <summary>
        /// 获取分组信息
        /// </summary>
        /// <returns></returns>
        public List<string[]> GetSumByGroup()
        {
           // Grouping and summing run in one query over all cards: one row per Level value with
           // the total of Money for that level.
           var query=from mc in _memCardRepository.Table
                     group mc by mc.Level into o
                     select new {
                         Levelid=o.Key,
                         LevelSum=o.Sum(p=>p.Money)
                     };
           List<string[]> list = new List<string[]>();
            foreach (var item in query)
            {
                // Each row becomes a two-element array of level id and total as text; for a level
                // whose cards hold Money 10 and 5.5 the row is [levelId, "15.5"], with the number
                // formatted by the current culture.
                list.Add(new string[]{item.Levelid.ToString(),item.LevelSum.ToString()});
            }
            return list;
        }

        public List<string[]> GetCountByGroup(DateTime?start,DateTime?end)
        {
            // Only cards created within start and end, both inclusive, are counted, and then
            // grouped by Level.
            var query = from mc in _memCardRepository.Table
                        where mc.CreateTime>=start&&mc.CreateTime<=end
                        group mc by mc.Level into o
                        select new
                        {
                            Levelid = o.Key,
                            LevelCount = o.Count()
                        };
            List<string[]> list = new List<string[]>();
            foreach (var item in query)
            {
                // Each row is [level id, count]; for example three cards in one level in the range
                // give [levelId, "3"]. Levels with no card in the range produce no row.
                list.Add(new string[] { item.Levelid.ToString(), item.LevelCount.ToString() });
            }
            return list;
        }
        /// <summary>
        /// 根据ID获取会员信息
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public MemCard GetById(Guid id)
        {
            // Unlike GetCustomerById, the empty Guid is passed to the repository instead of
            // returning null early.
            return _memCardRepository.GetById(id);
        }

        public MemCard GetByLevelid(Guid Levelid)
        {
            // With no ordering, which card of that level comes back is up to the database; null
            // when the level has no card.
            return _memCardRepository.Table.FirstOrDefault(p => p.Level == Levelid);
        }
         /// <summary>
         /// 根据卡号获取会员信息
         /// </summary>
         /// <param name="cid">卡号</param>
         /// <returns></returns>
        public MemCard GetByCardId(string cid)
        {
            // Returns the first card with this exact number, or null; CheckUnique is the check
            // that can keep card numbers distinct.
            return _memCardRepository.Table.FirstOrDefault(p => p.CardId == cid);
        }
        /// <summary>
        /// 根据手机号获取会员信息
        /// </summary>
        /// <param name="Mobile">手机号</param>
        /// <returns></returns>
        public MemCard GetByMobile(string Mobile)
        {
            // Exact match on Mobile; with several cards on one number the database decides which
            // comes back.
            return _memCardRepository.Table.FirstOrDefault(p=>p.Mobile==Mobile);
        }
        /// <summary>
        /// 根据微信ID获取会员信息
        /// </summary>
        /// <param name="weChatId">微信ID</param>
        /// <returns></returns>
        public MemCard GetModelByMemWeChat(string weChatId)
        {
            // The WeChat id is matched against the MicroLetterId column.
            return _memCardRepository.Table.FirstOrDefault(p => p.MicroLetterId == weChatId);
        }

        public MemCard GetByMemLogin(string CardId, string PassWord)
        {
            // Card number and password must both match exactly; null means no card matched, and
            // that null is how a failed login shows up to callers.
            return _memCardRepository.Table.FirstOrDefault(p => p.CardId == CardId && p.PassWord.Equals(PassWord));
        }

        public void UpdateMemCard(MemCard memCard)
        {
            // No null check, unlike UpdateCustomer.
            _memCardRepository.Update(memCard);
        }

        public bool CheckUnique(string cardid)
        {
            // Returns true when no card has this number, including the 0000 card, so "0000" itself
            // always reports as taken once that card exists.
            return !_memCardRepository.Table.Any(p=>p.CardId==cardid);
        }

        /// <summary>
        /// memCard works as a filter template and must not be null, since its properties are read
        /// directly.
        /// </summary>
        public IPagedList<MemCard> GetMemCardCustomers(MemCard memCard, int pageIndex, int pageSize)
        {
            var query = _memCardRepository.Table;
            // Each filter is added only when its template field is set: blank CardName or CardId
            // and the empty Level Guid are ignored. A template with only CardId "A1" filters on
            // that card number alone.
            if (!string.IsNullOrWhiteSpace(memCard.CardName))
            {
                query = query.Where(c => c.CardName.Equals(memCard.CardName));
            }
            if (!string.IsNullOrWhiteSpace(memCard.CardId))
            {
                query = query.Where(c => c.CardId.Equals(memCard.CardId));
            }
            if (memCard.Level != Guid.Empty)
            {
                query = query.Where(c => c.Level == memCard.Level);

            }
            // The 0000 card is excluded after the optional filters, so searching for CardId "0000"
            // returns an empty page.
            query = query.Where(c => c.CardId != "0000");
            query = query.OrderByDescending(c => c.CreateTime);

            return new PagedList<MemCard>(query, pageIndex, pageSize); ;
        }
        /// <summary>
        /// 获取所有会员卡操作日记
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<MemCard> GetAllMemCardLogs(string name, int pageIndex, int pageSize)
        {
            var query = _memCardRepository.Table;
            if (!String.IsNullOrWhiteSpace(name))
            {
                // Partial match: any card whose CardName contains the text is kept, unlike the
                // exact matches in GetMemCardCustomers.
                query = query.Where(c => c.CardName.Contains(name));
            }
            query = query.Where(c => c.CardId != "0000");
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<MemCard>(query, pageIndex, pageSize); 
        }
        /// <summary>
        /// 会员推荐人推荐信息
        /// </summary>
        /// <param name="cid"></param>
        public MemCard RefererCardId(string cid) {
            // A card number with no card returns null and nothing else happens.
            var memcard = GetByCardId(cid);
            if (memcard == null)
                return null;
            string str = "";
            // Appends the card's own Id to its Referer list, comma-separated: a Referer of "a"
            // becomes "a,<Id>", and a null Referer becomes just "<Id>". An empty Referer is not
            // null, so it yields ",<Id>".
            if (memcard.Referer != null)
            {
                string oldstr = memcard.Referer;
                str = oldstr + "," + memcard.Id;
            }
            else {
                str = memcard.Id.ToString();
            }
            // The change stays on the returned object; nothing is saved here, so persisting it
            // needs a separate call such as UpdateMemCard.
            memcard.Referer = str;
            return memcard;
        }
        /// <summary>
        /// 反向传值树状图
        /// </summary>
        /// <param name="cid"></param>
        public Treez RefererCard(string cid) {
            var memcard = _memCardRepository.Table;
            // cid must name an existing card, because current.Id is read below without a null
            // check.
            var current =GetByCardId(cid);
            // A separate context is opened from the connection string and disposed when the method
            // returns; every nested query in CircleAdd reuses this same context.
            using (BrisaTecObjectContext db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                // Loads the direct children of the root: cards whose ExtTree text equals the root
                // Id as a string. The {0} placeholder sends the value as a query parameter.
                var list = db.Database.SqlQuery<MemCard>("select * from MemCard where ExtTree = {0}", current.Id.ToString()).ToList();
                // The root node has no parent name and starts with an empty children list that
                // CircleAdd fills.
                var root = new Treez();
                root.name = current.CardName;
                root.parent = null;
                root.children = new List<Treez>();
                root.id = current.Id;
                // Every row in list was selected by ExtTree equal to the root Id, so each
                // iteration passes that same Id. With three children, the first call adds all
                // three with their subtrees and the other two find them already present and add
                // nothing.
                for (int i = 0; i < list.Count(); i++)
                {
                    CircleAdd(list, root,db,Guid.Parse(list[i].ExtTree));
                }
                return root;
            }
        }

        /// <summary>
        /// Depth-first build: queries the cards whose ExtTree equals id, adds each one not already
        /// among current's children, then recurses with that card's Id to attach its own children.
        /// The ExtTree links must form a tree, since the duplicate check only compares siblings of
        /// one node.
        /// </summary>
        private void CircleAdd(List<MemCard> list,Treez current,BrisaTecObjectContext db,Guid id)
        {
            var data = db.Database.SqlQuery<MemCard>("select * from MemCard where ExtTree = {0}", id.ToString()).ToList();
            foreach (var item in data)
            {
                if (!current.children.Any(p => p.id == item.Id))
                {
                   
                        Treez curr = new Treez();
                        curr.name = item.CardName;
                        // The parent is recorded by name, not by Id, so two nodes with the same
                        // CardName cannot be told apart through this field.
                        curr.parent = current.name;
                        curr.children = new List<Treez>();
                        curr.id = item.Id;
                        current.children.Add(curr);
                        CircleAdd(list, curr, db, item.Id);
                    
                }
            }
        }
        /// <summary>
        /// 获取所有可以做营销的会员信息
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<MemCard> GetMobileCustomers(int pageIndex, int pageSize)
        {  
            var query = _memCardRepository.Table;
            // Only a null Mobile is filtered out; an empty string still passes.
            query=query.Where(c=>c.Mobile!=null);
            // Besides the 0000 card, results are ordered newest first before paging.
            query = query.Where(c => c.CardId != "0000");
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<MemCard>(query, pageIndex, pageSize); ;
        }
        /// <summary>
        /// 超过上次消费时间的会员信息
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="LastBuy"></param>
        /// <returns></returns>
        public IPagedList<MemCard> GetAllLastBuy(int pageIndex, int pageSize, DateTime? LastBuy)
        {
            var query = _memCardRepository.Table;
            // Without LastBuy every card is paged, and unlike most listings here the 0000 card is
            // not excluded.
            if (LastBuy != null)
            {
                // The value is copied into a plain DateTime so the query compares against a
                // non-nullable value.
                DateTime dt = LastBuy.Value;
                // Inclusive bound: a card whose LastBuy equals the cutoff is included.
                query = query.Where(c => c.LastBuy <= dt);
            
            }
            query = query.OrderByDescending(p => p.CreateTime);
            return new PagedList<MemCard>(query, pageIndex, pageSize);
        }
        /// <summary>
        /// 会员提醒信息
        /// </summary>
        public List<string[]> GetAllHuyuanTX()
        {
            List<string[]> listall = new List<string[]>();
            // Loads only rules whose RemindType is MemberRemind; other reminder types are ignored.
            var remid = _RemindRepository.Table.Where(p=>p.RemindType==(int)RemindType.MemberRemind).ToList();
            // This checks the whole reminder table, not just member rules; when no member rule
            // exists the loop below has nothing to do anyway.
            if (_RemindRepository.Table.Any())
            {
               foreach (var item in remid)
                {
                    // Content picks the field to test: "0" Money, "1" Point, "2" TotalPay; any
                    // other value adds nothing. Condition picks the comparison: "0" greater than,
                    // "1" less than, anything else equal to. TimeInfo holds the threshold.
                    switch (item.Content)
                    {
                        case "0":
                            //会员余额
                            if (item.Condition == "0")
                            {
                                
                                // decimal.Parse uses the current culture and throws on text that
                                // is not a number, which ends the whole method.
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.Money > bian).ToList();
                               // A rule adds a row only when at least one card matches; the row is
                               // a label carrying the count and the matching card Ids joined by
                               // commas.
                               if(remids.Count>0){
                                var str=remids.Select(n=>n.Id);
                               string conts=string.Join(",",str.ToList());
                               listall.Add(new string[]{"会员余额大于0的有"+remids.Count+"条",conts});
                                   }
                            }
                            else if (item.Condition == "1")
                            {
                                var bian = decimal.Parse(item.TimeInfo);
                                // Strictly less than the threshold; a card exactly at the
                                // threshold falls under the equal rule instead.
                                var remids = _memCardRepository.Table.Where(p => p.Money < bian).ToList();
                                if(remids.Count>0){
                                var str = remids.Select(n => n.Id);
                                string conts = string.Join(",", str.ToList());
                                listall.Add(new string[] { "会员余额小于0的有"+remids.Count+"条", conts });
                                }
                            }
                            else
                            {
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.Money == bian).ToList();
                                if (remids.Count > 0)
                                {
                                var str = remids.Select(n => n.Id);
                                string conts = string.Join(",", str.ToList());
                                listall.Add(new string[] { "会员余额等于0的有"+remids.Count+"条", conts });
                                }
                            }
                            break;
                        // Same pattern on Point: a rule with Condition "1" and TimeInfo "100" that
                        // matches two cards adds one row with count 2 and "id1,id2".
                        case "1":
                            //会员积分
                            if (item.Condition == "0")
                            {
                                
                                // Each rule runs its own full query and loads the matching cards
                                // into memory before counting.
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.Point > bian).ToList();
                                if (remids.Count > 0)
                                {
                                var str = remids.Select(n => n.Id);
                                string conts= string.Join(",", str.ToList());
                                listall.Add(new string[] { "会员积分大于0的有"+remids.Count+"条", conts });
                                }
                            }
                            else if (item.Condition == "1")
                            {
                                
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.Point < bian).ToList();
                                if (remids.Count > 0)
                                {
                                var str = remids.Select(n => n.Id);
                               string conts= string.Join(",", str.ToList());
                                listall.Add(new string[] { "会员积分小于0的有" + remids.Count + "条", conts });
                                }
                            }
                            else
                            {
                               
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.Point == bian).ToList();
                                if (remids.Count > 0)
                                {
                                var str = remids.Select(n => n.Id);
                                string conts = string.Join(",", str.ToList());
                                listall.Add(new string[] { "会员积分等于0的有"+remids.Count+"条", conts });
                                }
                            }
                            break;
                        // Same pattern on TotalPay.
                        case "2":
                            //会员储值
                            if (item.Condition == "0")
                            {
                                
                                var bian = decimal.Parse(item.TimeInfo);
                                // Strictly greater than the threshold; cards exactly at it are
                                // left out.
                                var remids = _memCardRepository.Table.Where(p => p.TotalPay > bian).ToList();
                               if(remids.Count>0){
                               var str = remids.Select(n => n.Id);
                               string conts = string.Join(",", str.ToList());
                               listall.Add(new string[] { "会员储值大于0的有" + remids.Count + "条", conts });
                               }
                            }
                            else if (item.Condition == "1")
                            {
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.TotalPay < bian).ToList();
                                if (remids.Count > 0)
                                {
                                    var str = remids.Select(n => n.Id);
                                    string conts = string.Join(",", str.ToList());
                                    listall.Add(new string[] { "会员储值小于0的有" + remids.Count + "条", conts });
                                }
                            }
                            else
                            {
                                var bian = decimal.Parse(item.TimeInfo);
                                var remids = _memCardRepository.Table.Where(p => p.TotalPay == bian).ToList();
                                if (remids.Count > 0)
                                {
                                    var str = remids.Select(n => n.Id);
                                    string conts = string.Join(",", str.ToList());
                                    listall.Add(new string[] { "会员储值等于0的有" + remids.Count + "条", conts });
                                }
                            }
                            break; ;
                           
                    }
                }
            }
            // Rows keep the order of the rules as loaded; an empty list means no rule matched any
            // card.
            return listall;
        }
        /// <summary>
        /// 获取导出Excel表格
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public DataTable GetAllByIds(Guid[] ids)
        {
            // Filters the cards to the given Ids and hands that query to the repository's
            // GetDataTable; Ids with no card simply add no row.
            return _memCardRepository.GetDataTable(_memCardRepository.Table.Where(p => ids.Contains(p.Id)));
        }
        /// <summary>
        /// 批量添加会员
        /// </summary>
        public void BatchInsert(List<MemCard> entities)
        {
            // Inserts one card at a time in list order; an exception stops the loop, and cards
            // already passed to Insert are not undone here.
            foreach (var item in entities)
            {
                _memCardRepository.Insert(item);
            }
        }
        /// <summary>
        /// 获取所有会员卡号
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllCardIds()
        {
            // Projects only CardId, so just that column is read; the 0000 card is included like
            // every other.
            var list = _memCardRepository.Table.Select(p => p.CardId);
            return list.ToArray().ToList();
        }
    }
}
