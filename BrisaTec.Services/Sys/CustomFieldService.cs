namespace BrisaTec.Services.Sys
{
    using System;
    using System.Linq;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Sys;
    using BrisaTec.Services.Events;

    /// <summary>
    /// CustomField records are listed, written and read through an injected repository, with
    /// changes made by InsertCustomField, UpdateCustomField and DeleteCustomField followed by the
    /// matching event on the injected publisher. The listing method filters on FieldName when a
    /// name is given, sorts newest first by CreateTime and hands the query to PagedList. Both
    /// dependencies are set in the constructor and shared by every method.
    /// </summary>
    public class CustomFieldService : ICustomFieldService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<CustomField> _customFieldRepository;
        private readonly IEventPublisher _eventPublisher;

        public CustomFieldService(IRepository<CustomField> customFieldRepository, IEventPublisher eventPublisher)
        {
            _customFieldRepository = customFieldRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<CustomField> GetAllCustomFields(string name, int pageIndex, int pageSize)
        {
            var query = _customFieldRepository.Table;
            // Null, empty or whitespace-only names skip the filter, so "  " returns all fields;
            // "code" keeps only those whose FieldName contains "code".
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.FieldName.Contains(name));
            }
            // Descending CreateTime puts the most recently created fields on the first page; the
            // sort precedes paging so page boundaries follow this order.
            query=query.OrderByDescending(c => c.CreateTime);
            return new PagedList<CustomField>(query, pageIndex, pageSize);
        }

        public void InsertCustomField(CustomField customField)
        {
            if (customField == null)
            {
                // Null is rejected before the repository is called, so nothing is written or
                // published.
                throw new ArgumentNullException("customField");
            }
            // The event follows the write, so a failing Insert raises no EntityInserted.
            _customFieldRepository.Insert(customField);
            //publish event
            _eventPublisher.EntityInserted(customField);
        }

        public void UpdateCustomField(CustomField customField)
        {
            if (customField == null)
            {
                throw new ArgumentNullException("customField");
            }

            // Update must complete before EntityUpdated is raised.
            _customFieldRepository.Update(customField);

            //publish event
            _eventPublisher.EntityUpdated(customField);
        }

        public void DeleteCustomField(CustomField customField)
        {
            if (customField == null)
            {
                throw new ArgumentNullException("customField");
            }
            // EntityDeleted is published only once Delete has returned.
            _customFieldRepository.Delete(customField);
            //publish event
            _eventPublisher.EntityDeleted(customField);
        }

        public void DeleteById(Guid id)
        {
            // Delete expects an entity, so the record is first fetched by its Guid.
            var customField = _customFieldRepository.GetById(id);
            _customFieldRepository.Delete(customField);
        }

        public CustomField GetById(Guid id)
        {
            return _customFieldRepository.GetById(id);
        }
    }
}
