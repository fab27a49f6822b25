using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;
namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// SysArgumentsService interface  系统参数表
    /// </summary>
    public interface ISysArgumentsService
    {
        /// <summary>
        /// Gets all SysArgumentss
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>SysArgumentss</returns>
        IPagedList<SysArguments> GetAllSysArgumentss(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an SysArguments
        /// </summary>
        /// <param name="SysArguments">SysArguments</param>
        void InsertSysArguments(SysArguments sysArguments);
    	
        /// <summary>
        /// Updates the SysArguments
        /// </summary>
        /// <param name="SysArguments">SysArguments</param>
        void UpdateSysArguments(SysArguments sysArguments);

        /// <summary>
        /// Deletes an SysArguments
        /// </summary>
        /// <param name="SysArguments">SysArguments</param>
        void DeleteSysArguments(SysArguments sysArguments);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an SysArguments
        /// </summary>
        /// <param name="SysArgumentsId">SysArguments identifier</param>
        /// <returns>SysArguments</returns>
        SysArguments GetById(Guid id);
        SysArguments GetTopOne();
    }
}
