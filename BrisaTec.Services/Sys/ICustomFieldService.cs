using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// CustomFieldService interface  自定义字段
    /// </summary>
    public interface ICustomFieldService
    {
        /// <summary>
        /// Gets all CustomFields
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>CustomFields</returns>
        IPagedList<CustomField> GetAllCustomFields(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an CustomField
        /// </summary>
        /// <param name="CustomField">CustomField</param>
        void InsertCustomField(CustomField customField);
    	
        /// <summary>
        /// Updates the CustomField
        /// </summary>
        /// <param name="CustomField">CustomField</param>
        void UpdateCustomField(CustomField customField);

        /// <summary>
        /// Deletes an CustomField
        /// </summary>
        /// <param name="CustomField">CustomField</param>
        void DeleteCustomField(CustomField customField);

        void DeleteById(Guid id);
        /// <summary>
        /// Gets an CustomField
        /// </summary>
        /// <param name="CustomFieldId">CustomField identifier</param>
        /// <returns>CustomField</returns>
        CustomField GetById(Guid id);
    }
}
