using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.SmsClient;
using BrisaTec.Data;
using BrisaTec.Services.Events;
using System;

namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// SysTempModel service
    /// </summary>
    internal class SysTempModelService 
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

        private readonly IRepository<SysTempModel> _sysTempModelRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion
        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="sysTempModelRepository">SysTempModel repository</param>
        /// <param name="eventPublisher">Event publisher</param>
        public SysTempModelService(IRepository<SysTempModel> sysTempModelRepository, IEventPublisher eventPublisher)
        {
            this._sysTempModelRepository = sysTempModelRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion
        /// <summary>
        /// Gets all SysTempModels
        /// </summary>
        /// <returns>SysTempModels</returns>
        public IPagedList<SysTempModel> GetAllSysTempModels(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        /// <summary>
        /// Inserts a SysTempModel
        /// </summary>
        /// <param name="sysTempModel">SysTempModel</param>
        public void InsertSysTempModel(SysTempModel sysTempModel)
        {
            if (sysTempModel == null)
                throw new ArgumentNullException("sysTempModel");

            _sysTempModelRepository.Insert(sysTempModel);

            //event notification
            _eventPublisher.EntityInserted(sysTempModel);
        }

        /// <summary>
        /// Updates the SysTempModel
        /// </summary>
        /// <param name="sysTempModel">SysTempModel</param>
        public void UpdateSysTempModel(SysTempModel sysTempModel)
        {
            if (sysTempModel == null)
                throw new ArgumentNullException("sysTempModel");

            _sysTempModelRepository.Update(sysTempModel);

            //event notification
            _eventPublisher.EntityUpdated(sysTempModel);
        }

        /// <summary>
        /// Delete a SysTempModel
        /// </summary>
        /// <param name="sysTempModel">SysTempModel</param>
        public void DeleteSysTempModel(SysTempModel sysTempModel)
        {
            if (sysTempModel == null)
                throw new ArgumentNullException("sysTempModel");

            _sysTempModelRepository.Delete(sysTempModel);

            //event notification
            _eventPublisher.EntityDeleted(sysTempModel);
        }
        /// <summary>
        /// delete SysTempModel for id
        /// </summary>
        /// <param name="id">id</param>
        public void DeleteById(Guid id)
        {
            this._sysTempModelRepository.Delete(this._sysTempModelRepository.GetById(id));
        }
        /// <summary>
        /// Gets a SysTempModel by identifier
        /// </summary>
        /// <param name="id">SysTempModel identifier</param>
        /// <returns>SysTempModel</returns>
        public SysTempModel GetById(Guid id)
        {
            return this._sysTempModelRepository.GetById(id);
        }
    }
}
