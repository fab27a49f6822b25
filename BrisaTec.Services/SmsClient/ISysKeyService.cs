using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.SmsClient;
namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// SysKeyService interface  微信功能管理
    /// </summary>
    public interface ISysKeyService
    {
        /// <summary>
        /// Gets all SysKeys
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>SysKeys</returns>
        IPagedList<SysKey> GetAllSysKeys(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an SysKey
        /// </summary>
        /// <param name="SysKey">SysKey</param>
        void InsertSysKey(SysKey sysKey);
    	
        /// <summary>
        /// Updates the SysKey
        /// </summary>
        /// <param name="SysKey">SysKey</param>
        void UpdateSysKey(SysKey sysKey);
        /// <summary>
        /// Deletes an SysKey
        /// </summary>
        /// <param name="SysKey">SysKey</param>
        void DeleteSysKey(SysKey sysKey);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an SysKey
        /// </summary>
        /// <param name="SysKeyId">SysKey identifier</param>
        /// <returns>SysKey</returns>
        SysKey GetById(Guid id);
    }
}
