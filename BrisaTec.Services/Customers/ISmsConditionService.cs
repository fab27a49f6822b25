/*
 * Contract for SMS condition records: paged listing by name, insert, update, delete by entity or
 * by Guid, and lookup by Guid.
 */
using System;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;


namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// SmsConditionService 接口
    /// </summary>
    public interface ISmsConditionService
    {
        IPagedList<SmsCondition> GetAllSmsConditions(string name, int pageIndex, int pageSize);
        void InsertSmsCondition(SmsCondition SmsCondition);
        void UpdateSmsCondition(SmsCondition SmsCondition);
        void DeleteSmsCondition(SmsCondition SmsCondition);
        void DeleteById(Guid id);
        SmsCondition GetById(Guid id);
    }
}
