/*
 * Stores, changes and queries GiftLog records held in the injected repository. Insert, update and
 * delete reject null, write through the repository and then announce the change on the event
 * publisher, while DeleteById and the read methods use the repository alone. Each search starts
 * from the repository's Table and adds a filter only for the criteria supplied. It then sorts and
 * either pages the result through PagedList or loads it fully into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Web.Security;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Services.Events;
using BrisaTec.Core.Domain.Gift;
using BrisaTec.Core.Domain.Goods;

namespace BrisaTec.Services.Gift
{
    /// <summary>
    /// Gift log service
    /// </summary>
    public class GiftLogService : IGiftLogService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields
        /// <summary>
        /// Source of every GiftLog read and write in this class; its Table is the queryable
        /// starting point that each search method narrows.
        /// </summary>
        private readonly IRepository<GiftLog> _giftLogRepository;
        private readonly IRepository<GoodsInfo> _goodsInfoRepository;
        /// <summary>
        /// Receives inserted, updated and deleted notifications; only the three write methods that
        /// take an entity use it.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;
        
        #endregion
        #region Ctor

        public GiftLogService(IRepository<GiftLog> giftLogRepository,
            IEventPublisher eventPublisher,
            IRepository<GoodsInfo> goodsInfoRepository)
        {
            this._giftLogRepository = giftLogRepository;
            this._eventPublisher = eventPublisher;
            this._goodsInfoRepository = goodsInfoRepository;
        }
        #endregion
        /// <summary>
        /// 获取所有兑换记录
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public IPagedList<GiftLog> GetAllGiftLogs(string name, int pageIndex, int pageSize)
        {
            var query = _giftLogRepository.Table;

            // A null, empty or whitespace-only name leaves the query unfiltered, so every record
            // is paged; otherwise CardName must contain the text.
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.CardName.Contains(name));
            }


            // Newest first by CreateTime; the sort comes before paging so each page is a slice of
            // the ordered set.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<GiftLog>(query, pageIndex, pageSize);
        }

        public void InsertGiftLog(GiftLog giftLog)
        {
            if (giftLog == null)
            {
                throw new ArgumentNullException("giftLog");
            }

            // The event is raised only after the insert returns; if the repository throws, no
            // notification goes out.
            _giftLogRepository.Insert(giftLog);

            //event notification
            _eventPublisher.EntityInserted(giftLog);
        }

        public void UpdateGiftLog(GiftLog giftLog)
        {
            if (giftLog == null)
            {
                throw new ArgumentNullException("giftLog");
            }

            _giftLogRepository.Update(giftLog);

            //event notification
            _eventPublisher.EntityUpdated(giftLog);
        }

        public void DeleteGiftLog(GiftLog giftLog)
        {
            if (giftLog == null)
            {
                throw new ArgumentNullException("giftLog");
            }

            _giftLogRepository.Delete(giftLog);

            //event notification
            _eventPublisher.EntityDeleted(giftLog);
        }
        /// <summary>
        /// 根据记录ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Loads the record and hands it straight to the repository's Delete, without the null
            // check or EntityDeleted event that DeleteGiftLog applies.
            _giftLogRepository.Delete(_giftLogRepository.GetById(id));
        }
        /// <summary>
        /// 根据记录ID获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GiftLog GetById(Guid id)
        {
            return _giftLogRepository.GetById(id);
        }

        /// <summary>
        /// 根据卡ID获取所有兑换记录
        /// </summary>
        /// <param name="CardId"></param>
        /// <returns></returns>
        public List<GiftLog> GetCardId(string CardId)
        {
            var query = _giftLogRepository.Table;

            // A blank CardId skips the filter, so all records come back, newest first, loaded
            // fully into memory by ToList.
            if (!string.IsNullOrWhiteSpace(CardId))
            {
                query = query.Where(c => c.CardId == CardId);
            }
            query = query.OrderByDescending(c => c.CreateTime);
            return query.ToList();
        }

        public IPagedList<GiftLog> GetAllGiftLogss(int pageIndex, int pageSize, bool orderdesc, string orderName, DateTime? start, DateTime? end, string cardId, string giftname)
        {
            var query = _giftLogRepository.Table;
            // Both bounds are optional and independent; with only start set, every record from
            // start onward is kept.
            if (start != null)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            if (end != null)
            {
                // Moves the end bound one day later so a date-only end covers that whole day: an
                // end at midnight of day D becomes midnight of D+1, and records from any time on D
                // pass the <= test.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            // Card and gift filters need an exact match, unlike the Contains search in
            // GetAllGiftLogs; null or empty strings skip them.
            if (!string.IsNullOrEmpty(cardId))
            {
                query = query.Where(c => c.CardId.Equals(cardId));
            }
            if (!string.IsNullOrEmpty(giftname))
            {
                query = query.Where(c => c.GiftName.Equals(giftname));
            }
            // orderdesc picks the direction. Within it, orderName selects ExcPoint or ExcNum, and
            // any other value, including null, falls through to CreateTime. For example, orderdesc
            // false with "ExcNum" sorts by ExcNum ascending.
            if (orderdesc)
            {
                switch (orderName)
                {
                    case "ExcPoint":
                        query = query.OrderByDescending(c => c.ExcPoint);
                        break;

                    case "ExcNum":
                        query = query.OrderByDescending(c => c.ExcNum);
                        break;

                    case "CreateTime":
                    default:
                        query = query.OrderByDescending(c => c.CreateTime);
                        break;
                }
            }
            else
            {
                switch (orderName)
                {
                    case "ExcPoint":
                        query = query.OrderBy(c => c.ExcPoint);
                        break;

                    case "ExcNum":
                        query = query.OrderBy(c => c.ExcNum);
                        break;

                    case "CreateTime":
                    default:
                        query = query.OrderBy(c => c.CreateTime);
                        break;
                }

            }

            // Paging runs over the filtered and sorted query, so page boundaries follow the chosen
            // order.
            return new PagedList<GiftLog>(query, pageIndex, pageSize);
        }

    }
}
