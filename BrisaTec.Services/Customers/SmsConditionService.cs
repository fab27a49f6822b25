/*
 * Maintains SMS condition records through an injected repository, and publishes an entity event
 * after each insert, update or delete. The listing method filters by card name when one is given,
 * orders the results newest first and pages the query through PagedList. Deleting by id looks the
 * record up and goes through DeleteSmsCondition, so it raises the same deleted event, and an id
 * with no record is simply ignored. The repository and publisher are set in the constructor and
 * shared by all methods.
 */
namespace BrisaTec.Services.Customers
{
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Customers;
    using BrisaTec.Services.Events;
    using System;
    using System.Linq;

    public class SmsConditionService : ISmsConditionService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion
        #region Fields
        private readonly IRepository<SmsCondition> _smsConditionRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor
        public SmsConditionService(IRepository<SmsCondition> smsConditionRepository, IEventPublisher eventPublisher)
        {
            this._smsConditionRepository = smsConditionRepository;
            this._eventPublisher = eventPublisher;
        }
        #endregion


        #region Methods
        /// <summary>
        /// Gets all smsConditions
        /// </summary>
        /// <param name="name">Card name filter</param>
        /// <returns>SmsCondition collection</returns>
        public IPagedList<SmsCondition> GetAllSmsConditions(string name, int pageIndex, int pageSize)
        {

            var query = _smsConditionRepository.Table;
            // A null or blank name returns every condition. Otherwise Contains keeps names that
            // hold the text anywhere.
            if (!String.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.CardName.Contains(name));
            // Newest-first ordering gives PagedList a fixed order to page over.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<SmsCondition>(query, pageIndex, pageSize);
        }


        /// <summary>
        /// Inserts a smsCondition
        /// </summary>
        /// <param name="SmsCondition">SmsCondition</param>
        public void InsertSmsCondition(SmsCondition SmsCondition)
        {
            // A null entity is rejected before the repository is touched, so no event is raised
            // for it.
            if (SmsCondition == null)
                throw new ArgumentNullException("SmsCondition");

            // The inserted event is published only after the repository insert returns.
            _smsConditionRepository.Insert(SmsCondition);

            //event notification
            _eventPublisher.EntityInserted(SmsCondition);
        }

        /// <summary>
        /// Updates the smsCondition
        /// </summary>
        /// <param name="SmsCondition">SmsCondition</param>
        public void UpdateSmsCondition(SmsCondition SmsCondition)
        {
            if (SmsCondition == null)
                throw new ArgumentNullException("SmsCondition");

            // The update is written first and then announced, the same order used by insert and
            // delete.
            _smsConditionRepository.Update(SmsCondition);

            //event notification
            _eventPublisher.EntityUpdated(SmsCondition);
        }

        /// <summary>
        /// Delete a smsCondition
        /// </summary>
        /// <param name="SmsCondition">SmsCondition</param>
        public void DeleteSmsCondition(SmsCondition SmsCondition)
        {
            if (SmsCondition == null)
                throw new ArgumentNullException("SmsCondition");

            _smsConditionRepository.Delete(SmsCondition);

            //event notification
            _eventPublisher.EntityDeleted(SmsCondition);
        }

        /// <summary>
        /// Delete a smsCondition by identifier
        /// </summary>
        /// <param name="id">SmsCondition identifier</param>
        public void DeleteById(Guid id)
        {
            // The null check makes an unknown id a no-op: nothing is thrown, deleted or published.
            var smsCondition = _smsConditionRepository.GetById(id);
            if (smsCondition != null)
                DeleteSmsCondition(smsCondition);
        }

        /// <summary>
        /// Gets a smsCondition
        /// </summary>
        /// <param name="id">SmsCondition identifier</param>
        /// <returns>SmsCondition</returns>
        public SmsCondition GetById(Guid id)
        {
            return _smsConditionRepository.GetById(id);
        }


        #endregion
    }
}
