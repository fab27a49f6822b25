/*
 * Stores ActivityEventsLog records through a repository, and reports each insert, update and
 * delete made through the entity-taking methods to an event publisher. Those methods throw
 * ArgumentNullException on a null argument before storage is touched. They publish only after the
 * repository call has returned. The id-based lookup and delete use the repository directly and
 * send no events.
 */
using System;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Services.Events;
using BrisaTec.Core;
using BrisaTec.Services.Helpers;

namespace BrisaTec.Services.Setup
{
    public class ActivityEventsLogService : IActivityEventsLogService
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
        /// The one store for activity event records; every method in the class reads or writes
        /// through it.
        /// </summary>
        private readonly IRepository<ActivityEventsLog> _activityEventsLogRepository;
        /// <summary>
        /// Receives EntityInserted, EntityUpdated or EntityDeleted once the matching repository
        /// call completes.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        /// <summary>
        /// Assigns the injected dependencies without validation, so a null one fails only at its
        /// first use.
        /// </summary>
        public ActivityEventsLogService(IRepository<ActivityEventsLog> activityEventsLogRepository, IEventPublisher eventPublisher)
        {
            _activityEventsLogRepository = activityEventsLogRepository;
            _eventPublisher = eventPublisher;
        }

        #endregion

        #region Methods

        public IPagedList<ActivityEventsLog> GetAllActivityEventsLogs(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertActivityEventsLog(ActivityEventsLog activityEventsLog)
        {
            if (activityEventsLog == null)
                throw new ArgumentNullException("activityEventsLog");

            _activityEventsLogRepository.Insert(activityEventsLog);

            // Raised after Insert so that a failed store sends no event.
            _eventPublisher.EntityInserted(activityEventsLog);
        }

        public void UpdateActivityEventsLog(ActivityEventsLog activityEventsLog)
        {
            if (activityEventsLog == null)
                throw new ArgumentNullException("activityEventsLog");

            _activityEventsLogRepository.Update(activityEventsLog);

            // Raised after Update returns; an exception from the repository skips it.
            _eventPublisher.EntityUpdated(activityEventsLog);
        }

        public void DeleteActivityEventsLog(ActivityEventsLog activityEventsLog)
        {
            if (activityEventsLog == null)
                throw new ArgumentNullException("activityEventsLog");
            _activityEventsLogRepository.Delete(activityEventsLog);

            _eventPublisher.EntityDeleted(activityEventsLog);
        }

        /// <summary>
        /// The record is loaded by id first because the repository deletes by entity; no
        /// EntityDeleted event is published on this path.
        /// </summary>
        public void DeleteById(Guid id)
        {
            var obj = _activityEventsLogRepository.GetById(id);
            _activityEventsLogRepository.Delete(obj);
        }

        public ActivityEventsLog GetById(Guid id)
        {
            return _activityEventsLogRepository.GetById(id);
        }
        #endregion
    }
}
