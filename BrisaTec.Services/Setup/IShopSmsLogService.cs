using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;
namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// ShopSmsLogService interface  通知日志
    /// </summary>
    public interface IShopSmsLogService
    {
        /// <summary>
        /// Gets all ShopSmsLogs
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>ShopSmsLogs</returns>
        IPagedList<ShopSmsLog> GetAllShopSmsLogs(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an ShopSmsLog
        /// </summary>
        /// <param name="ShopSmsLog">ShopSmsLog</param>
        void InsertShopSmsLog(ShopSmsLog shopSmsLog);
    	
        /// <summary>
        /// Updates the ShopSmsLog
        /// </summary>
        /// <param name="ShopSmsLog">ShopSmsLog</param>
        void UpdateShopSmsLog(ShopSmsLog shopSmsLog);

        /// <summary>
        /// Deletes an ShopSmsLog
        /// </summary>
        /// <param name="ShopSmsLog">ShopSmsLog</param>
        void DeleteShopSmsLog(ShopSmsLog shopSmsLog);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an ShopSmsLog
        /// </summary>
        /// <param name="ShopSmsLogId">ShopSmsLog identifier</param>
        /// <returns>ShopSmsLog</returns>
        ShopSmsLog GetById(Guid id);
    }
}
