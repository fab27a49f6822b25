/*
 * Declares the contract for Master accounts: a paged listing, insert, update, delete, lookup by
 * Guid or by account string, and a boolean CheckSuperMaster query.
 */
using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    public interface IMasterService
    {
        /// <summary>
        /// Page index and size come first here, so the name filter can be left out and defaults to
        /// null.
        /// </summary>
        IPagedList<Master> GetAllMasters(int pageIndex, int pageSize, string name = null);
        bool CheckSuperMaster();
        void InsertMaster(Master master);

        void UpdateMaster(Master master);

        void DeleteMaster(Master master);

        void DeleteById(Guid id);
        Master GetById(Guid id);

        Master GetByAccount(string account);
    }
}
