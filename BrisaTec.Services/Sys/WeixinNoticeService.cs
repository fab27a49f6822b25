/*
 * Stores and lists WeixinNotice records through one repository. The listing returns one notice
 * Type at a time, newest CreateTime first, as a page. Insert, Update and Delete reject null,
 * persist the entity and then publish the matching entity event. GetById and DeleteById work
 * straight on the repository by Guid.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// Weixin notice service
    /// </summary>
    public class WeixinNoticeService : IWeixinNoticeService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        private readonly IRepository<WeixinNotice> _weixinNoticeRepository;
        private readonly Events.IEventPublisher _eventPublisher;
        #endregion

        #region Ctor

        public WeixinNoticeService(IRepository<WeixinNotice> weixinNoticeRepository,
            Services.Events.IEventPublisher eventPublisher)
        {
            _weixinNoticeRepository = weixinNoticeRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods

        public IPagedList<WeixinNotice> GetAllWeixinNotices(int page, int rows, int Type)
        {
            var query = _weixinNoticeRepository.Table;
            // Type is matched exactly, so one call never mixes notice types and there is no value
            // that lists them all.
            query = query.Where(c => c.Type == Type);
            query = query.OrderByDescending(c => c.CreateTime);//降序
            return new PagedList<WeixinNotice>(query, page, rows);
        }

        public void InsertWeixinNotice(WeixinNotice weixinNotice)
        {
            if (weixinNotice == null)
                throw new ArgumentNullException("weixinNotice");
            _weixinNoticeRepository.Insert(weixinNotice);
            // The event is raised only after Insert returns, so an exception from the repository
            // means no inserted event is published.
            _eventPublisher.EntityInserted(weixinNotice);
        }

        public void UpdateWeixinNotice(WeixinNotice weixinNotice)
        {
            if (weixinNotice == null)
                throw new ArgumentNullException("weixinNotice");
            _weixinNoticeRepository.Update(weixinNotice);
            _eventPublisher.EntityUpdated(weixinNotice);
        }

        public void DeleteWeixinNotice(WeixinNotice weixinNotice)
        {
            if (weixinNotice == null)
                throw new ArgumentNullException("weixinNotice");
            _weixinNoticeRepository.Delete(weixinNotice);
            _eventPublisher.EntityDeleted(weixinNotice);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // The notice is looked up and deleted through the repository alone, so no
            // EntityDeleted event is published on this path, unlike DeleteWeixinNotice.
            _weixinNoticeRepository.Delete(_weixinNoticeRepository.GetById(id));
        }
        /// <summary>
        /// 根据id 获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public WeixinNotice GetById(Guid id)
        {
            return _weixinNoticeRepository.GetById(id);
        }
        #endregion

    }
}
