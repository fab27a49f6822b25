using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.SmsClient;
using BrisaTec.Data;
using BrisaTec.Services.Events;
using System;

namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// SysKey service
    /// </summary>
    public class SysKeyService : ISysKeyService
    {
        #region Constants

        /// <summary>
        /// Key for caching
        /// </summary>
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        /// <summary>
        /// Key for caching
        /// </summary>
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        /// <summary>
        /// Key for caching
        /// </summary>
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        /// <summary>
        /// Key pattern to clear cache
        /// </summary>
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields

        private readonly IRepository<SysKey> _sysKeyRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="sysKeyRepository">SysKey repository</param>
        /// <param name="eventPublisher">Event publisher</param>
        public SysKeyService(IRepository<SysKey> sysKeyRepository, IEventPublisher eventPublisher)
        {
            this._sysKeyRepository = sysKeyRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion
        /// <summary>
        /// Gets all SysKeys
        /// </summary>
        /// <returns>SysKeys</returns>
        public IPagedList<SysKey> GetAllSysKeys(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        /// <summary>
        /// Inserts a SysKey
        /// </summary>
        /// <param name="sysKey">SysKey</param>
        public void InsertSysKey(SysKey sysKey)
        {
            if (sysKey == null)
                throw new ArgumentNullException("sysKey");

            _sysKeyRepository.Insert(sysKey);

            //event notification
            _eventPublisher.EntityInserted(sysKey);
        }

        /// <summary>
        /// Updates the SysKey
        /// </summary>
        /// <param name="sysKey">SysKey</param>
        public void UpdateSysKey(SysKey sysKey)
        {
            if (sysKey == null)
                throw new ArgumentNullException("sysKey");

            _sysKeyRepository.Update(sysKey);

            //event notification
            _eventPublisher.EntityUpdated(sysKey);
        }

        /// <summary>
        /// Delete a SysKey
        /// </summary>
        /// <param name="sysKey">SysKey</param>
        public void DeleteSysKey(SysKey sysKey)
        {
            if (sysKey == null)
                throw new ArgumentNullException("sysKey");

            _sysKeyRepository.Delete(sysKey);

            //event notification
            _eventPublisher.EntityDeleted(sysKey);
        }
        /// <summary>
        /// delete SysKey for id
        /// </summary>
        /// <param name="id">id</param>
        public void DeleteById(Guid id)
        {
            this._sysKeyRepository.Delete(this._sysKeyRepository.GetById(id));
        }
        /// <summary>
        /// Gets a SysKey by identifier
        /// </summary>
        /// <param name="id">SysKey identifier</param>
        /// <returns>SysKey</returns>
        public SysKey GetById(Guid id)
        {
            return this._sysKeyRepository.GetById(id);
        }
    }
}
