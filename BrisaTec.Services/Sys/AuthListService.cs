namespace BrisaTec.Services.Sys
{
    using System;
    using BrisaTec.Core;
    using BrisaTec.Core.Data;
    using BrisaTec.Core.Domain.Sys;
    using BrisaTec.Services.Events;

    /// <summary>
    /// AuthList records are written and read through an injected repository, with each insert,
    /// update and delete made through the typed methods followed by the matching event on the
    /// injected publisher. Reads by id go straight to the repository. Both dependencies are fixed
    /// in the constructor and shared by every method.
    /// </summary>
    public class AuthListService : IAuthListService
    {
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        private readonly IRepository<AuthList> _authListRepository;
        private readonly IEventPublisher _eventPublisher;

        public AuthListService(IRepository<AuthList> authListRepository, IEventPublisher eventPublisher)
        {
            _authListRepository = authListRepository;
            _eventPublisher = eventPublisher;
        }

        public IPagedList<AuthList> GetAllAuthLists(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertAuthList(AuthList authList)
        {
            // The argument is checked before any repository or publisher call, so a null input
            // causes no side effects.
            if (authList == null)
            {
                throw new ArgumentNullException("authList");
            }
            // EntityInserted is published only after Insert returns; an exception from the
            // repository skips the event.
            _authListRepository.Insert(authList);
            //publish event
            _eventPublisher.EntityInserted(authList);
        }

        public void UpdateAuthList(AuthList authList)
        {
            if (authList == null)
            {
                throw new ArgumentNullException("authList");
            }

            // Same order as insert: write first, then EntityUpdated.
            _authListRepository.Update(authList);

            //publish event
            _eventPublisher.EntityUpdated(authList);
        }

        public void DeleteAuthList(AuthList authList)
        {
            if (authList == null)
            {
                throw new ArgumentNullException("authList");
            }
            // Delete runs before EntityDeleted, so subscribers see the event only for a completed
            // removal.
            _authListRepository.Delete(authList);
            //publish event
            _eventPublisher.EntityDeleted(authList);
        }

        public void DeleteById(Guid id)
        {
            // The repository's Delete is given an entity, so the record is loaded by id first.
            var authList = _authListRepository.GetById(id);
            _authListRepository.Delete(authList);
        }

        public AuthList GetById(Guid id)
        {
            return _authListRepository.GetById(id);
        }
    }
}
