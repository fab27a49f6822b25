using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Data;
using BraneTia.Entity.SmsClient;
using BrisaTec.Services.Events;
using System;

namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// OptInfo service
    /// </summary>
    internal class OptInfoService 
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

        private readonly IRepository<OptInfo> _optInfoRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="optInfoRepository">OptInfo repository</param>
        /// <param name="eventPublisher">Event publisher</param>
        public OptInfoService(IRepository<OptInfo> optInfoRepository, IEventPublisher eventPublisher)
        {
            this._optInfoRepository = optInfoRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion
        /// <summary>
        /// Gets all OptInfos
        /// </summary>
        /// <returns>OptInfos</returns>
        public IPagedList<OptInfo> GetAllOptInfos(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        /// <summary>
        /// Inserts a OptInfo
        /// </summary>
        /// <param name="optInfo">OptInfo</param>
        public void InsertOptInfo(OptInfo optInfo)
        {
            if (optInfo == null)
                throw new ArgumentNullException("optInfo");

            _optInfoRepository.Insert(optInfo);

            //event notification
            _eventPublisher.EntityInserted(optInfo);
        }

        /// <summary>
        /// Updates the OptInfo
        /// </summary>
        /// <param name="optInfo">OptInfo</param>
        public void UpdateOptInfo(OptInfo optInfo)
        {
            if (optInfo == null)
                throw new ArgumentNullException("optInfo");

            _optInfoRepository.Update(optInfo);

            //event notification
            _eventPublisher.EntityUpdated(optInfo);
        }

        /// <summary>
        /// Delete a OptInfo
        /// </summary>
        /// <param name="optInfo">OptInfo</param>
        public void DeleteOptInfo(OptInfo optInfo)
        {
            if (optInfo == null)
                throw new ArgumentNullException("optInfo");

            _optInfoRepository.Delete(optInfo);

            //event notification
            _eventPublisher.EntityDeleted(optInfo);
        }
        /// <summary>
        /// delete OptInfo for id
        /// </summary>
        /// <param name="id">id</param>
        public void DeleteById(Guid id)
        {
            this._optInfoRepository.Delete(this._optInfoRepository.GetById(id));
        }
        /// <summary>
        /// Gets a OptInfo by identifier
        /// </summary>
        /// <param name="id">OptInfo identifier</param>
        /// <returns>OptInfo</returns>
        public OptInfo GetById(Guid id)
        {
            return this._optInfoRepository.GetById(id);
        }
    }
}
