/*
 * Staff records are listed, created, changed and removed through an injected repository, and each
 * change made through InsertStaff, UpdateStaff or DeleteStaff is followed by a matching event on
 * the injected publisher. The listing method builds one query in steps, first an optional name
 * filter and then a descending Id sort, and hands it to PagedList. Both dependencies are set once
 * in the constructor and shared by every method.
 */
namespace BrisaTec.Services.Staffs
{
    using System;
    using System.Linq;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Staff;
    using BrisaTec.Services.Events;

    public class StaffService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<Staff> _staffRepository;
        private readonly IEventPublisher _eventPublisher;

        public StaffService(IRepository<Staff> staffRepository, IEventPublisher eventPublisher)
        {
            _staffRepository = staffRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<Staff> GetAllStaffs(string name, int pageIndex, int pageSize)
        {
            var query = _staffRepository.Table;
            // Null, empty or whitespace-only names add no filter, so "  " lists every record,
            // while "an" keeps only records whose StaffName contains "an".
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.StaffName.Contains(name));
            }
            // The sort is applied before the query reaches PagedList, so pages are cut from the
            // ordered sequence.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<Staff>(query, pageIndex, pageSize);
        }

        public void InsertStaff(Staff staff)
        {
            // The null check runs before the repository is touched, so a null argument neither
            // writes nor publishes anything.
            if (staff == null)
            {
                throw new ArgumentNullException("staff");
            }
            // The event is raised only after Insert returns; if the repository throws, no
            // EntityInserted is published.
            _staffRepository.Insert(staff);
            //publish event
            _eventPublisher.EntityInserted(staff);
        }

        public void UpdateStaff(Staff staff)
        {
            if (staff == null)
            {
                throw new ArgumentNullException("staff");
            }

            _staffRepository.Update(staff);

            //publish event
            _eventPublisher.EntityUpdated(staff);
        }

        public void DeleteStaff(Staff staff)
        {
            if (staff == null)
            {
                throw new ArgumentNullException("staff");
            }
            _staffRepository.Delete(staff);
            //publish event
            _eventPublisher.EntityDeleted(staff);
        }

        public void DeleteById(Guid id)
        {
            // The repository's Delete takes an entity, so the record is fetched by id first.
            var staff = _staffRepository.GetById(id);
            _staffRepository.Delete(staff);
        }

        public Staff GetById(Guid id)
        {
            return _staffRepository.GetById(id);
        }
    }
}
