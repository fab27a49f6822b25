namespace BrisaTec.Services.Sys
{
    using System;
    using System.Linq;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Sys;
    using BrisaTec.Services.Events;

    /// <summary>
    /// Model records are listed, changed and read through an injected repository, with InsertModel,
    /// UpdateModel and DeleteModel each followed by the matching event on the injected publisher.
    /// The class is internal, so it can only be used inside its own assembly. Listing filters on
    /// ConName when a name is given, sorts by Id descending and hands the query to PagedList. Both
    /// dependencies are set in the constructor and shared by every method.
    /// </summary>
    internal class ModelService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<Model> _modelRepository;
        private readonly IEventPublisher _eventPublisher;

        public ModelService(IRepository<Model> modelRepository, IEventPublisher eventPublisher)
        {
            _modelRepository = modelRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<Model> GetAllModels(string name, int pageIndex, int pageSize)
        {
            var query = _modelRepository.Table;
            // Null, empty or whitespace-only names skip filtering; "x" keeps only models whose
            // ConName contains "x".
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.ConName.Contains(name));
            }
            // The order is fixed before paging so each page is a slice of the sorted models.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<Model>(query, pageIndex, pageSize);
        }

        public void InsertModel(Model model)
        {
            if (model == null)
            {
                // A null model is rejected before the repository or publisher is called.
                throw new ArgumentNullException("model");
            }
            // Publishing after the write means a failing Insert raises no event.
            _modelRepository.Insert(model);
            //publish event
            _eventPublisher.EntityInserted(model);
        }

        public void UpdateModel(Model model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // EntityUpdated is raised only once Update has returned.
            _modelRepository.Update(model);

            //publish event
            _eventPublisher.EntityUpdated(model);
        }

        public void DeleteModel(Model model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _modelRepository.Delete(model);
            //publish event
            _eventPublisher.EntityDeleted(model);
        }

        public void DeleteById(Guid id)
        {
            // The repository's Delete takes an entity, so the model is fetched by id first.
            var model = _modelRepository.GetById(id);
            _modelRepository.Delete(model);
        }

        public Model GetById(Guid id)
        {
            return _modelRepository.GetById(id);
        }
    }
}
