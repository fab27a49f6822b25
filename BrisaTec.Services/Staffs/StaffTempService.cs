namespace BrisaTec.Services.Staffs
{
    using System;
    using System.Linq;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Staff;
    using BrisaTec.Services.Events;

    /// <summary>
    /// StaffTemp records are managed through an injected repository and event publisher,
    /// implementing IStaffTempService. Listing narrows an optional name match on StaffTempName,
    /// sorts by Id descending and wraps the query in PagedList. InsertStaffTemp, UpdateStaffTemp
    /// and DeleteStaffTemp each check for null, call the repository and then publish the matching
    /// entity event, in that order. Both dependencies are assigned once in the constructor and used
    /// by all methods.
    /// </summary>
    public class StaffTempService:IStaffTempService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<StaffTemp> _staffTempRepository;
        private readonly IEventPublisher _eventPublisher;

        public StaffTempService(IRepository<StaffTemp> staffTempRepository, IEventPublisher eventPublisher)
        {
            _staffTempRepository = staffTempRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<StaffTemp> GetAllStaffTemps(string name, int pageIndex, int pageSize)
        {
            var query = _staffTempRepository.Table;
            // A name that is null, empty or only whitespace leaves the query unfiltered, so every
            // record is paged.
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.StaffTempName.Contains(name));
            }
            // Ordering comes before paging so each page is a slice of the sorted sequence.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<StaffTemp>(query, pageIndex, pageSize);
        }

        public void InsertStaffTemp(StaffTemp staffTemp)
        {
            // Rejecting null here keeps the repository and publisher from being called with
            // nothing.
            if (staffTemp == null)
            {
                throw new ArgumentNullException("staffTemp");
            }
            // Publishing follows the write, so subscribers only hear of an insert once the
            // repository call has returned without throwing.
            _staffTempRepository.Insert(staffTemp);
            //publish event
            _eventPublisher.EntityInserted(staffTemp);
        }

        public void UpdateStaffTemp(StaffTemp staffTemp)
        {
            if (staffTemp == null)
            {
                throw new ArgumentNullException("staffTemp");
            }

            // If Update throws, EntityUpdated is never raised, keeping events in step with
            // completed writes.
            _staffTempRepository.Update(staffTemp);

            //publish event
            _eventPublisher.EntityUpdated(staffTemp);
        }

        public void DeleteStaffTemp(StaffTemp staffTemp)
        {
            if (staffTemp == null)
            {
                throw new ArgumentNullException("staffTemp");
            }
            _staffTempRepository.Delete(staffTemp);
            //publish event
            _eventPublisher.EntityDeleted(staffTemp);
        }

        public void DeleteById(Guid id)
        {
            // GetById supplies the entity that the repository's Delete expects.
            var staffTemp = _staffTempRepository.GetById(id);
            _staffTempRepository.Delete(staffTemp);
        }

        public StaffTemp GetById(Guid id)
        {
            return _staffTempRepository.GetById(id);
        }
    }
}
