/*
 * Stores and lists incoming WeixinMessage records through one repository. The listing can narrow
 * to one MicroLetterID and returns a page with the newest CreateTime first. Insert, Update and
 * Delete reject null, persist the entity and then publish the matching entity event. GetById and
 * DeleteById work straight on the repository by Guid.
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
    public class WeixinMessageService : IWeixinMessageService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        private readonly IRepository<WeixinMessage> _weixinMessageRepository;
        private readonly Events.IEventPublisher _eventPublisher;
        #endregion

        #region Ctor

        public WeixinMessageService(IRepository<WeixinMessage> weixinMessageRepository,
            Services.Events.IEventPublisher eventPublisher)
        {
            _weixinMessageRepository = weixinMessageRepository;
            _eventPublisher = eventPublisher;
        }
        #endregion

        #region Methods
        public IPagedList<WeixinMessage> GetAllWeixinMessages(int page, int rows, string MicroLetterID)
        {
            var query = _weixinMessageRepository.Table;
            // Only null or empty skips the filter. A whitespace string such as " " is applied as a
            // literal match rather than ignored, unlike the IsNullOrWhiteSpace check used for
            // coupon names.
            if (!string.IsNullOrEmpty(MicroLetterID))
                query = query.Where(c => c.MicroLetterID.Equals(MicroLetterID));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<WeixinMessage>(query, page, rows);
        }

        public void InsertWeixinMessage(WeixinMessage weixinMessage)
        {
            if (weixinMessage == null)
                throw new ArgumentNullException("weixinMessage");
            _weixinMessageRepository.Insert(weixinMessage);
            // Publishing follows the repository call, so an exception from Insert leaves
            // subscribers unnotified.
            _eventPublisher.EntityInserted(weixinMessage);
        }

        public void UpdateWeixinMessage(WeixinMessage weixinMessage)
        {
            if (weixinMessage == null)
                throw new ArgumentNullException("weixinMessage");
            _weixinMessageRepository.Update(weixinMessage);
            _eventPublisher.EntityUpdated(weixinMessage);
        }

        public void DeleteWeixinMessage(WeixinMessage weixinMessage)
        {
            if (weixinMessage == null)
                throw new ArgumentNullException("weixinMessage");
            _weixinMessageRepository.Delete(weixinMessage);
            _eventPublisher.EntityDeleted(weixinMessage);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Deletes through the repository alone, so no EntityDeleted event is published on this
            // path, unlike DeleteWeixinMessage.
            _weixinMessageRepository.Delete(_weixinMessageRepository.GetById(id));
        }
        /// <summary>
        /// 根据id 获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public WeixinMessage GetById(Guid id)
        {
            return _weixinMessageRepository.GetById(id);
        }
        #endregion

    }
}
