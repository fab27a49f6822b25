/*
 * Reads and writes PayCountList records through one repository, with name-filtered paged listings,
 * card and member lookups, and insert, update and delete operations. Each write calls the
 * repository first and then publishes the matching entity event, so subscribers are told only
 * after the repository call has returned. Listings are ordered by Id descending before they are
 * paged or turned into a list. DeleteById and the lookups return or skip quietly when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;
using BrisaTec.Core;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// PayCountList service
    /// </summary>
    public class PayCountListService : IPayCountListService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        /// <summary>
        /// Every query in this class starts from Table, with Where and OrderByDescending chained on
        /// before the results are read.
        /// </summary>
        private readonly IRepository<PayCountList> _PayCountListRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        public PayCountListService(IRepository<PayCountList> payCountListRepository,
            IEventPublisher eventPublisher)
        {
            this._PayCountListRepository = payCountListRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion


        /// <summary>
        /// 查找所有的客户项目卡次余量
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<PayCountList> GetAllPayCountLists(string name, int pageIndex, int pageSize)
        {
            var query = _PayCountListRepository.Table;
            // A blank or whitespace name skips the filter, so every record is listed; otherwise
            // GoodsName must contain name as a substring.
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.GoodsName.Contains(name));
            // Ordering is applied before PagedList so each page is cut from one sorted sequence.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<PayCountList>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 获取会员的余量列表
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<PayCountList> GetCardPayCountLogs(string name, int pageIndex, int pageSize)
        {
            var query = _PayCountListRepository.Table;
            // Same shape as GetAllPayCountLists, but name is matched as a substring of CardId, so
            // "123" also matches a card "A1234".
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.CardId.Contains(name));
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<PayCountList>(query, pageIndex, pageSize);
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="PayCountList"></param>
        public void InsertPayCountList(PayCountList PayCountList)
        {
            if (PayCountList == null)
                throw new ArgumentNullException("PayCountList");

            // The insert runs before the event, so if it throws, no inserted event is published.
            _PayCountListRepository.Insert(PayCountList);

            //event notification
            _eventPublisher.EntityInserted(PayCountList);
        }
        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="PayCountList"></param>
        public void UpdatePayCountList(PayCountList PayCountList)
        {
            if (PayCountList == null)
                throw new ArgumentNullException("PayCountList");

            _PayCountListRepository.Update(PayCountList);

            //event notification
            _eventPublisher.EntityUpdated(PayCountList);
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="PayCountList"></param>
        public void DeletePayCountList(PayCountList PayCountList)
        {
            if (PayCountList == null)
                throw new ArgumentNullException("PayCountList");

            // As with insert and update, the deleted event follows the repository call.
            _PayCountListRepository.Delete(PayCountList);

            //event notification
            _eventPublisher.EntityDeleted(PayCountList);
        }
        /// <summary>
        /// 根据id删除记录
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // An unknown id is ignored without error; a found entity goes through
            // DeletePayCountList, so the deleted event is still raised.
            var entity = _PayCountListRepository.GetById(id);
            if (entity != null)
                DeletePayCountList(entity);
        }
        /// <summary>
        /// 根据id获取记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public PayCountList GetById(Guid id)
        {
            return _PayCountListRepository.GetById(id);
        }

        /// <summary>
        /// 根据卡号获取记录
        /// </summary>
        /// <param name="CardId"></param>
        /// <returns></returns>
        public List<PayCountList> GetCardId(string CardId)
        {
            var query = _PayCountListRepository.Table;
            // Unlike GetCardPayCountLogs this is an exact CardId match, and a blank CardId returns
            // all records unpaged.
            if (!string.IsNullOrWhiteSpace(CardId))
                query = query.Where(c => c.CardId == CardId);
            query = query.OrderByDescending(c => c.Id);
            return query.ToList();
        }

        public List<PayCountList> GetByBillReturn(Guid[] goodsIds, Guid memId, int[] counts)
        {
            List<PayCountList> list = new List<PayCountList>();
            var query = _PayCountListRepository.Table;
            // An empty member id is rejected before any query runs.
            if (memId == Guid.Empty)
            {
                throw new Exception("参数错误");
            }
            query = query.Where(c => c.MemId == memId);
            // goodsIds and counts are paired by index, so counts must be at least as long as
            // goodsIds or counts[i] throws. The result has one entry per goods id, null where none
            // of the member's records for that goods has SurplusCount below its count: with counts
            // [3, 1], a record with SurplusCount 2 is returned for the first goods, while one with
            // SurplusCount 5 for the second gives null.
            for (int i = 0; i < goodsIds.Length; i++)
            {
                var goodsId = goodsIds[i];
                var count = counts[i];
                list.Add(query.FirstOrDefault(c => c.GoodsId == goodsId && c.SurplusCount<count ));
            }
            return list;
        }

        /// <summary>
        /// 根据商品id和会员id获取记录
        /// </summary>
        /// <param name="goodsId"></param>
        /// <param name="memId"></param>
        /// <returns></returns>
        public PayCountList GetByGoodsAndMember(Guid goodsId, Guid memId)
        {
            // Returns null when the member has no record for that goods; no ordering is applied,
            // so with several matches which one comes back is not fixed.
            return _PayCountListRepository.Table.FirstOrDefault(c => c.GoodsId == goodsId && c.MemId == memId);
        }

    }
}
