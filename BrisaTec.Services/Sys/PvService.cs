namespace BrisaTec.Services.Sys
{
    using System;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Sys;
    using BrisaTec.Services.Events;

    /// <summary>
    /// Pv records are written and read through an injected repository, and each insert, update and
    /// delete through the typed methods is followed by the matching event on the injected
    /// publisher. The class is internal, so only code in the same assembly can use it. Both
    /// dependencies are set once in the constructor.
    /// </summary>
    internal class PvService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<Pv> _pvRepository;
        private readonly IEventPublisher _eventPublisher;

        public PvService(IRepository<Pv> pvRepository, IEventPublisher eventPublisher)
        {
            _pvRepository = pvRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<Pv> GetAllPvs(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertPv(Pv pv)
        {
            // The null check keeps the repository and publisher from being called with nothing.
            if (pv == null)
            {
                throw new ArgumentNullException("pv");
            }
            // EntityInserted is published only after Insert returns; an exception skips it.
            _pvRepository.Insert(pv);
            //publish event
            _eventPublisher.EntityInserted(pv);
        }

        public void UpdatePv(Pv pv)
        {
            if (pv == null)
            {
                throw new ArgumentNullException("pv");
            }

            // Write first, then EntityUpdated, as with insert.
            _pvRepository.Update(pv);

            //publish event
            _eventPublisher.EntityUpdated(pv);
        }

        public void DeletePv(Pv pv)
        {
            if (pv == null)
            {
                throw new ArgumentNullException("pv");
            }
            // EntityDeleted follows a completed Delete.
            _pvRepository.Delete(pv);
            //publish event
            _eventPublisher.EntityDeleted(pv);
        }

        public void DeleteById(Guid id)
        {
            // The entity is loaded by id because Delete is given an entity.
            var pv = _pvRepository.GetById(id);
            _pvRepository.Delete(pv);
        }

        public Pv GetById(Guid id)
        {
            return _pvRepository.GetById(id);
        }
    }
}
