/*
 * Writes GoodsBills records through a repository and announces each insert, update or delete on
 * the event publisher after the repository call returns. Other access goes by id: GetById returns
 * whatever the repository finds for the key, and DeleteById removes that record without publishing
 * an event.
 */
using System;
using System.Web;
using BrisaTec.Core;
using BrisaTec.Services.Events;
using System.Web.Security;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// 退换货单
    /// </summary>
    public class GoodsBillsService : IGoodsBillsService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion
        
        #region Fields
        private readonly IRepository<GoodsBills> _goodsBillsRepository;
        /// <summary>
        /// Shared by the three write methods that take an entity, to publish inserted, updated and
        /// deleted notifications.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        public GoodsBillsService(IRepository<GoodsBills> goodsBillsRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsBillsRepository = goodsBillsRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion

        public IPagedList<GoodsBills> GetAllGoodsBills(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertGoodsBills(GoodsBills goodsBills)
        {
            // A null bill is rejected before any repository call, so neither a write nor an event
            // happens.
            if (goodsBills == null)
            {
                throw new ArgumentNullException("goodsBills");
            }

            // The event is raised after Insert returns; if Insert throws, subscribers hear
            // nothing.
            _goodsBillsRepository.Insert(goodsBills);

            //event notification
            _eventPublisher.EntityInserted(goodsBills);
        }

        public void UpdateGoodsBills(GoodsBills goodsBills)
        {
            if (goodsBills == null)
            {
                throw new ArgumentNullException("goodsBills");
            }

            // The same order as insert: the update is persisted, then EntityUpdated is published
            // with the same instance.
            _goodsBillsRepository.Update(goodsBills);

            //event notification
            _eventPublisher.EntityUpdated(goodsBills);
        }

        public void DeleteGoodsBills(GoodsBills goodsBills)
        {
            if (goodsBills == null)
            {
                throw new ArgumentNullException("goodsBills");
            }

            _goodsBillsRepository.Delete(goodsBills);

            //event notification
            _eventPublisher.EntityDeleted(goodsBills);
        }

        public void DeleteById(Guid id)
        {
            // Goes straight to the repository, with no null check and no EntityDeleted event,
            // unlike DeleteGoodsBills.
            _goodsBillsRepository.Delete(_goodsBillsRepository.GetById(id));
        }
        public GoodsBills GetById(Guid id)
        {
            return _goodsBillsRepository.GetById(id);
        }
    }
}
