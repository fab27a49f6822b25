using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Core.Domain.Setup;
namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// PvService interface  功能编码
    /// </summary>
    internal interface IPvService
    {
        /// <summary>
        /// Gets all Pvs
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Pvs</returns>
        IPagedList<Pv> GetAllPvs(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Pv
        /// </summary>
        /// <param name="Pv">Pv</param>
        void InsertPv(Pv pv);
    	
        /// <summary>
        /// Updates the Pv
        /// </summary>
        /// <param name="Pv">Pv</param>
        void UpdatePv(Pv pv);

        /// <summary>
        /// Deletes an Pv
        /// </summary>
        /// <param name="Pv">Pv</param>
        void DeletePv(Pv pv);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an Pv
        /// </summary>
        /// <param name="PvId">Pv identifier</param>
        /// <returns>Pv</returns>
        Pv GetById(Guid id);
    }
}
