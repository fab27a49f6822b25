using BrisaTec.Core;
using BrisaTec.Core.Events;

namespace BrisaTec.Services.Events
{
    public static class EventPublisherExtensions
    {
        /// <summary>
        /// Publishes the entity inserted event.
        /// </summary>
        /// <typeparam name="T">The type of the entity.</typeparam>
        /// <param name="eventPublisher">The event publisher.</param>
        /// <param name="entity">The entity.</param>
        public static void EntityInserted<T>(this IEventPublisher eventPublisher,
            T entity) where T : BaseEntity
        {
            eventPublisher.Publish(new EntityInserted<T>(entity));
        }

        /// <summary>
        /// Publishes the entity updated event.
        /// </summary>
        /// <typeparam name="T">The type of the entity.</typeparam>
        /// <param name="eventPublisher">The event publisher.</param>
        /// <param name="entity">The entity.</param>
        public static void EntityUpdated<T>(this IEventPublisher eventPublisher,
            T entity) where T : BaseEntity
        {
            eventPublisher.Publish(new EntityUpdated<T>(entity));
        }

        /// <summary>
        /// Publishes the entity deleted event.
        /// </summary>
        /// <typeparam name="T">The type of the entity.</typeparam>
        /// <param name="eventPublisher">The event publisher.</param>
        /// <param name="entity">The entity.</param>
        public static void EntityDeleted<T>(this IEventPublisher eventPublisher,
            T entity) where T : BaseEntity
        {
            eventPublisher.Publish(new EntityDeleted<T>(entity));
        }
    }
}
