using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.SmsClient;
namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// SysTempModelService interface  微信模板消息内容
    /// </summary>
    internal interface ISysTempModelService
    {
        /// <summary>
        /// Gets all SysTempModels
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>SysTempModels</returns>
        IPagedList<SysTempModel> GetAllSysTempModels(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an SysTempModel
        /// </summary>
        /// <param name="SysTempModel">SysTempModel</param>
        void InsertSysTempModel(SysTempModel sysTempModel);
    	
        /// <summary>
        /// Updates the SysTempModel
        /// </summary>
        /// <param name="SysTempModel">SysTempModel</param>
        void UpdateSysTempModel(SysTempModel sysTempModel);

        /// <summary>
        /// Deletes an SysTempModel
        /// </summary>
        /// <param name="SysTempModel">SysTempModel</param>
        void DeleteSysTempModel(SysTempModel sysTempModel);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an SysTempModel
        /// </summary>
        /// <param name="SysTempModelId">SysTempModel identifier</param>
        /// <returns>SysTempModel</returns>
        SysTempModel GetById(Guid id);
    }
}
