using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.SmsClient;
namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// SysTempService interface  微信模板消息
    /// </summary>
    public interface ISysTempService
    {
        /// <summary>
        /// Gets all SysTemps
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>SysTemps</returns>
        IPagedList<SysTemp> GetAllSysTemps(string name, int pageIndex, int pageSize);
    	 IPagedList<SysTemp> GetIsAbleSysTemps(int pageIndex, int pageSize);
    	 IPagedList<BrisaTec.Core.Domain.Sys.Message> GetMessage(int pageIndex, int pageSize,string user);

        /// <summary>
        /// Inserts an SysTemp
        /// </summary>
        /// <param name="SysTemp">SysTemp</param>
        void InsertSysTemp(SysTemp sysTemp);
    	
        /// <summary>
        /// Updates the SysTemp
        /// </summary>
        /// <param name="SysTemp">SysTemp</param>
        void UpdateSysTemp(SysTemp sysTemp);

        /// <summary>
        /// Deletes an SysTemp
        /// </summary>
        /// <param name="SysTemp">SysTemp</param>
        void DeleteSysTemp(SysTemp sysTemp);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an SysTemp
        /// </summary>
        /// <param name="SysTempId">SysTemp identifier</param>
        /// <returns>SysTemp</returns>
        SysTemp GetById(Guid id);
    }
}
