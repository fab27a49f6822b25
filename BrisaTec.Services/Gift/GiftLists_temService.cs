/*
 * Manages temporary gift records held in one repository. The paged read filters by gift name when
 * one is given, orders by Id descending, and hands the query to PagedList. Insert, update and
 * delete each reject a null record, call the repository, and then publish the matching entity
 * event through the injected publisher. Lookup and deletion by id work directly on the repository.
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
    public class GiftLists_temService : IGiftLists_temService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<GiftListsTem> _GiftListsTemRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="GiftListsTemRepository"></param>
        /// <param name="eventPublisher"></param>
        public GiftLists_temService(IRepository<GiftListsTem> GiftListsTemRepository,IEventPublisher eventPublisher)
        {
            this._GiftListsTemRepository = GiftListsTemRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion
        /// <summary>
        /// 根据条件从数据库取得所有礼品临时记录
        /// </summary>
        /// <param name="name">礼品名称</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<GiftListsTem> GetAllGiftListsTems(string name, int pageIndex, int pageSize)
        {
            var query = _GiftListsTemRepository.Table;

           // A null, empty or whitespace-only name returns all records. Otherwise the gift name
           // only has to contain the given text.
           if (!string.IsNullOrWhiteSpace(name))
           {
                query = query.Where(c => c.GiftName.Contains(name));
            }

         

            // Ordering by Id descending keeps the page contents in a fixed order from one call to
            // the next.
            query = query.OrderByDescending(c => c.Id);

            return new PagedList<GiftListsTem>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 添加一个礼品临时记录
        /// </summary>
        /// <param name="GiftListsTem">礼品临时记录</param>
        public void InsertGiftListsTem(GiftListsTem GiftListsTem)
        {
            // A null record fails here, before the repository or the publisher is used.
            if (GiftListsTem == null)
                throw new ArgumentNullException("GiftListsTem");
            // The inserted event is published only if this insert returns without throwing.
            _GiftListsTemRepository.Insert(GiftListsTem);

          
            
            //event notification
            _eventPublisher.EntityInserted(GiftListsTem);
            
        }

        /// <summary>
        /// 更新礼品临时记录
        /// </summary>
        /// <param name="GiftListsTem">礼品临时记录</param>
        public void UpdateGiftListsTem(GiftListsTem GiftListsTem)
        {
            if (GiftListsTem == null)
                throw new ArgumentNullException("GiftListsTem");

            // Subscribers see the updated event only after the repository update has returned.
            _GiftListsTemRepository.Update(GiftListsTem);

          
            
            //event notification
            _eventPublisher.EntityUpdated(GiftListsTem);
            
        }

        /// <summary>
        /// 根据对象删除礼品临时记录
        /// </summary>
        /// <param name="GiftListsTem">礼品临时记录</param>
        public void DeleteGiftListsTem(GiftListsTem GiftListsTem)
        {
            if (GiftListsTem == null)
                throw new ArgumentNullException("GiftListsTem");

          
            
            // The deleted event follows this call, so it is not raised if the delete throws.
            _GiftListsTemRepository.Delete(GiftListsTem);

          
            
            //event notification
            _eventPublisher.EntityDeleted(GiftListsTem);
        }

      
        /// <summary>
        /// 根据ID删除礼品临时记录
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            _GiftListsTemRepository.Delete(_GiftListsTemRepository.GetById(id));
        }

       /// <summary>
       /// 根据ID查找礼品临时记录
       /// </summary>
       /// <param name="id"></param>
       /// <returns></returns>
        public GiftListsTem GetById(Guid id)
        {
            // Whatever the repository returns for the id is passed straight to the caller.
            return _GiftListsTemRepository.GetById(id);
        }


    }
}
