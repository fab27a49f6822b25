/*
 * Master records are listed, changed and looked up through an injected repository, with each
 * change made by InsertMaster, UpdateMaster or DeleteMaster followed by the matching event on the
 * injected publisher. Besides lookup by id, a master can be found by exact account text, and a
 * query reports whether any master has RoleId 0. Listing filters on RoleName, sorts by CreateTime
 * descending and pages through PagedList. Both dependencies are set once in the constructor and
 * shared by every method.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Sys
{
    public class MasterService : IMasterService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<Master> _masterRepository;
        private readonly IEventPublisher _eventPublisher;

        public MasterService(IRepository<Master> masterRepository, IEventPublisher eventPublisher)
        {
            _masterRepository = masterRepository;
            _eventPublisher = eventPublisher;
        }

        /// <summary>
        /// Parameters here come in the order pageIndex, pageSize, name, unlike the name-first
        /// listing methods of the other services, so callers must pass them positionally in this
        /// order.
        /// </summary>
        public IPagedList<Master> GetAllMasters(int pageIndex, int pageSize,string name)
        {
            var query = _masterRepository.Table;
            // A null, empty or whitespace-only name lists every master; otherwise only those whose
            // RoleName contains the text remain.
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.RoleName.Contains(name));
            }
            // Newest CreateTime comes first, and the sort is applied before paging.
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Master>(query, pageIndex, pageSize);
        }

        public void InsertMaster(Master master)
        {
            if (master == null)
            {
                // Null is rejected before any repository or publisher call.
                throw new ArgumentNullException("master");
            }
            // EntityInserted is raised only after Insert returns without throwing.
            _masterRepository.Insert(master);
            //publish event
            _eventPublisher.EntityInserted(master);
        }

        public void UpdateMaster(Master master)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }

            _masterRepository.Update(master);

            //publish event
            _eventPublisher.EntityUpdated(master);
        }

        public void DeleteMaster(Master master)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }
            _masterRepository.Delete(master);
            //publish event
            _eventPublisher.EntityDeleted(master);
        }

        public void DeleteById(Guid id)
        {
            // Delete is given the entity loaded by id.
            var master = _masterRepository.GetById(id);
            _masterRepository.Delete(master);
        }

        public Master GetById(Guid id)
        {
            return _masterRepository.GetById(id);
        }
        public Master GetByAccount(string account)
        {
            // Ordinal comparison makes the match exact and case-sensitive, so "Admin" does not
            // find "admin"; FirstOrDefault yields null when no account matches and the first hit
            // if several do.
            return _masterRepository.FindAll(p => p.MasterAccount.Equals(account, StringComparison.Ordinal)).FirstOrDefault();
        }

        public bool CheckSuperMaster()
        {
            // True as soon as one master with RoleId 0 exists; an empty table gives false.
            return _masterRepository.Table.Any(p => p.RoleId == 0);
        }

    }
}
