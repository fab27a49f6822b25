using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// ModelService interface  模块
    /// </summary>
    internal interface IModelService
    {
        /// <summary>
        /// Gets all Models
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Models</returns>
        IPagedList<Model> GetAllModels(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Model
        /// </summary>
        /// <param name="Model">Model</param>
        void InsertModel(Model model);
    	
        /// <summary>
        /// Updates the Model
        /// </summary>
        /// <param name="Model">Model</param>
        void UpdateModel(Model model);

        /// <summary>
        /// Deletes an Model
        /// </summary>
        /// <param name="Model">Model</param>
        void DeleteModel(Model model);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an Model
        /// </summary>
        /// <param name="ModelId">Model identifier</param>
        /// <returns>Model</returns>
        Model GetById(Guid id);
    }
}
