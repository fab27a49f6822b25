/*
 * Stores ActivityLogType records through a repository and announces each insert, update and delete
 * made through the entity-taking methods to an event publisher. Every such method guards against a
 * null argument before touching storage, and publishes only after the repository call returns. If
 * storage throws, the event is skipped. DeleteById and GetById talk to the repository alone and
 * raise no events.
 */
using System;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Services.Events;
using BrisaTec.Core;
using BrisaTec.Services.Helpers;

namespace BrisaTec.Services.Logging
{
    public class ActivityLogTypeService : IActivityLogTypeService
    {
        #region Constants

        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : current customer ID
        /// </remarks>
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : customer role ID
        /// </remarks>
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : customer role system name
        /// </remarks>
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        /// <summary>
        /// Key pattern to clear cache
        /// </summary>
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        /// <summary>
        /// Holds every activity log type; all reads and writes in this class go through it.
        /// </summary>
        private readonly IRepository<ActivityLogType> _activityLogTypeRepository;
        /// <summary>
        /// Told of a change only once the repository has accepted it.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        /// <summary>
        /// Stores the injected dependencies unchecked; a null dependency shows up only as a failure
        /// on first use.
        /// </summary>
        public ActivityLogTypeService(IRepository<ActivityLogType> activityLogTypeRepository, IEventPublisher eventPublisher)
        {
            _activityLogTypeRepository = activityLogTypeRepository;
            _eventPublisher = eventPublisher;
        }

        #endregion

        #region Methods

        public IPagedList<ActivityLogType> GetAllActivityLogTypes(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertActivityLogType(ActivityLogType activityLogType)
        {
            if (activityLogType == null)
                throw new ArgumentNullException("activityLogType");

            _activityLogTypeRepository.Insert(activityLogType);

            // Comes after Insert so subscribers never hear of a type that failed to store.
            _eventPublisher.EntityInserted(activityLogType);
        }

        public void UpdateActivityLogType(ActivityLogType activityLogType)
        {
            if (activityLogType == null)
                throw new ArgumentNullException("activityLogType");

            _activityLogTypeRepository.Update(activityLogType);

            _eventPublisher.EntityUpdated(activityLogType);
        }

        public void DeleteActivityLogType(ActivityLogType activityLogType)
        {
            if (activityLogType == null)
                throw new ArgumentNullException("activityLogType");
            _activityLogTypeRepository.Delete(activityLogType);

            // Sent after Delete returns, so a failed delete raises no EntityDeleted event.
            _eventPublisher.EntityDeleted(activityLogType);
        }

        /// <summary>
        /// The repository deletes by entity, so the type is fetched by id first; this path
        /// publishes no event.
        /// </summary>
        public void DeleteById(Guid id)
        {
            var obj = _activityLogTypeRepository.GetById(id);
            _activityLogTypeRepository.Delete(obj);
        }

        public ActivityLogType GetById(Guid id)
        {
            return _activityLogTypeRepository.GetById(id);
        }
        #endregion
    }
}
