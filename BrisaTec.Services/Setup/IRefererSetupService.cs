/*
 * Declares the contract for RefererSetup records: a paged listing that takes a name, insert,
 * update, and delete or lookup either by entity or by Guid identifier.
 */
using System;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Data;

namespace BrisaTec.Services.Setup
{
    public interface IRefererSetupService
    {
        IPagedList<RefererSetup> GetAllRefererSetups(string name, int pageIndex, int pageSize);

        void InsertRefererSetup(RefererSetup refererSetup);

        void UpdateRefererSetup(RefererSetup refererSetup);

        void DeleteRefererSetup(RefererSetup refererSetup);

        void DeleteById(Guid id);

        RefererSetup GetById(Guid id);
    }
}
