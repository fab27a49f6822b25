using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// BillRuleService interface  单据编码设置
    /// </summary>
    public interface IBillRuleService
    {
        /// <summary>
        /// Gets all BillRules
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>BillRules</returns>
        IPagedList<BillRule> GetAllBillRules(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an BillRule
        /// </summary>
        /// <param name="BillRule">BillRule</param>
        void InsertBillRule(BillRule billRule);
    	
        /// <summary>
        /// Updates the BillRule
        /// </summary>
        /// <param name="BillRule">BillRule</param>
        void UpdateBillRule(BillRule billRule);

        /// <summary>
        /// Deletes an BillRule
        /// </summary>
        /// <param name="BillRule">BillRule</param>
        void DeleteBillRule(BillRule billRule);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an BillRule
        /// </summary>
        /// <param name="BillRuleId">BillRule identifier</param>
        /// <returns>BillRule</returns>
        BillRule GetById(Guid id);
    }
}
