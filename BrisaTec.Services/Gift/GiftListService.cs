/*
 * Manages gift exchange records held in one repository. The paged queries start from the
 * repository table, are optionally filtered by gift name or by a set of bill codes, and are
 * ordered by Id descending before they are given to PagedList. The writes reject null, call the
 * repository, and then publish the matching entity event. DeleteById goes through DeleteGiftList,
 * so deleting by id raises the same deleted event as deleting the object directly.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Gift
{
    public class GiftListService : IGiftListService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<GiftList> _giftListRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="giftListRepository"></param>
        /// <param name="eventPublisher"></param>
        public GiftListService(IRepository<GiftList> giftListRepository,IEventPublisher eventPublisher)
        {
            this._giftListRepository = giftListRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion
        /// <summary>
        /// 根据条件从数据库取得所有礼品兑换记录
        /// </summary>
        /// <param name="name">礼品名称</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<GiftList> GetAllGiftLists(string name, int pageIndex, int pageSize)
        {
            var query = _giftListRepository.Table;

           // A null, empty or whitespace-only name skips the filter. Otherwise the gift name only
           // has to contain the text: for example, "tea" matches "Green tea set".
           if (!string.IsNullOrWhiteSpace(name))
           {
                query = query.Where(c => c.GiftName.Contains(name));
            }

         

            // Ordering by Id descending gives the pages a fixed order.
            query = query.OrderByDescending(c => c.Id);

            return new PagedList<GiftList>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 添加一个礼品兑换记录
        /// </summary>
        /// <param name="giftList">礼品兑换记录</param>
        public void InsertGiftList(GiftList giftList)
        {
            // A null record is rejected before any repository call, so no event is published for
            // it.
            if (giftList == null)
                throw new ArgumentNullException("giftList");
            // The inserted event is published only after the repository insert returns without
            // throwing.
            _giftListRepository.Insert(giftList);

          
            
            //event notification
            _eventPublisher.EntityInserted(giftList);
            
        }

        /// <summary>
        /// 更新礼品兑换记录
        /// </summary>
        /// <param name="giftList">礼品兑换记录</param>
        public void UpdateGiftList(GiftList giftList)
        {
            if (giftList == null)
                throw new ArgumentNullException("giftList");

            // The updated event follows the repository update and is skipped if that call throws.
            _giftListRepository.Update(giftList);

          
            
            //event notification
            _eventPublisher.EntityUpdated(giftList);
            
        }

        /// <summary>
        /// 根据对象删除礼品兑换记录
        /// </summary>
        /// <param name="giftList">礼品兑换记录</param>
        public void DeleteGiftList(GiftList giftList)
        {
            if (giftList == null)
                throw new ArgumentNullException("giftList");

          
            
            // The deleted event is raised only after the repository delete completes.
            _giftListRepository.Delete(giftList);

          
            
            //event notification
            _eventPublisher.EntityDeleted(giftList);
        }

      
        /// <summary>
        /// 根据ID删除礼品兑换记录
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // An id with no matching record is ignored and never reaches the repository delete. A
            // found record goes through DeleteGiftList, so its deleted event is published.
            var giftList = _giftListRepository.GetById(id);
            if (giftList != null)
                DeleteGiftList(giftList);
        }

       /// <summary>
       /// 根据ID查找礼品兑换记录
       /// </summary>
       /// <param name="id"></param>
       /// <returns></returns>
        public GiftList GetById(Guid id)
        {
            return _giftListRepository.GetById(id);
        }


        /// <summary>
        /// 根据兑换码查询兑换礼物记录
        /// </summary>
        /// <param name="billCodes"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<GiftList> GetByAllGiftCode(string[] billCodes, int pageIndex, int pageSize)
        {
            //多条件查询
            var query = _giftListRepository.Table;

            // A null array skips the filter and returns every record. An empty array keeps none,
            // because no BillCode can be in it. Otherwise a record matches when its BillCode
            // equals any listed code exactly.
            if (billCodes != null)
            {
                query = query.Where(p => billCodes.Contains(p.BillCode));
            }

            //排序查询

            query = query.OrderByDescending(c => c.Id);
            // Paging is applied to the filtered query, which is ordered by Id descending.
            return new PagedList<GiftList>(query, pageIndex, pageSize);
        }
    }
}
