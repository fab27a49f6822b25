namespace BrisaTec.Services.Sys
{
    using System;
    using System.Linq;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Sys;
    using BrisaTec.Services.Events;

    /// <summary>
    /// MasterRole records are managed through an injected repository and event publisher,
    /// implementing IMasterRoleService. Listing applies an optional RoleName match, sorts by Id
    /// descending and wraps the query in PagedList. Each of InsertMasterRole, UpdateMasterRole and
    /// DeleteMasterRole checks for null, performs the repository call and then publishes the
    /// matching entity event. The repository and publisher are assigned once in the constructor and
    /// used by all methods.
    /// </summary>
    public class MasterRoleService : IMasterRoleService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<MasterRole> _masterRoleRepository;
        private readonly IEventPublisher _eventPublisher;

        public MasterRoleService(IRepository<MasterRole> masterRoleRepository, IEventPublisher eventPublisher)
        {
            _masterRoleRepository = masterRoleRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<MasterRole> GetAllMasterRoles(string name, int pageIndex, int pageSize)
        {
            var query = _masterRoleRepository.Table;
            // Null, empty or whitespace-only names add no filter; "admin" keeps only roles whose
            // RoleName contains "admin".
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.RoleName.Contains(name));
            }
            // Sorting before paging means each page is a consistent slice of the ordered roles.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<MasterRole>(query, pageIndex, pageSize);
        }

        public void InsertMasterRole(MasterRole masterRole)
        {
            if (masterRole == null)
            {
                // Throwing here keeps a null role away from the repository and the publisher.
                throw new ArgumentNullException("masterRole");
            }
            // The inserted event is raised only after the repository write returns.
            _masterRoleRepository.Insert(masterRole);
            //publish event
            _eventPublisher.EntityInserted(masterRole);
        }

        public void UpdateMasterRole(MasterRole masterRole)
        {
            if (masterRole == null)
            {
                throw new ArgumentNullException("masterRole");
            }

            // If Update throws, EntityUpdated is skipped.
            _masterRoleRepository.Update(masterRole);

            //publish event
            _eventPublisher.EntityUpdated(masterRole);
        }

        public void DeleteMasterRole(MasterRole masterRole)
        {
            if (masterRole == null)
            {
                throw new ArgumentNullException("masterRole");
            }
            // EntityDeleted follows a completed Delete.
            _masterRoleRepository.Delete(masterRole);
            //publish event
            _eventPublisher.EntityDeleted(masterRole);
        }

        public void DeleteById(Guid id)
        {
            // The entity is loaded first because the repository's Delete takes an entity, not an
            // id.
            var masterRole = _masterRoleRepository.GetById(id);
            _masterRoleRepository.Delete(masterRole);
        }

        public MasterRole GetById(Guid id)
        {
            return _masterRoleRepository.GetById(id);
        }
    }
}
