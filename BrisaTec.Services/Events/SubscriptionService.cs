/*
 * Finds the consumers for an event type by asking the engine's container for every registered
 * IConsumer<T>. The container is queried again on each call.
 */
using System.Collections.Generic;
using BrisaTec.Core.Infrastructure;

namespace BrisaTec.Services.Events
{
    public class SubscriptionService : ISubscriptionService
    {
        /// <summary>
        /// Get subscriptions
        /// </summary>
        /// <typeparam name="T">Event type</typeparam>
        /// <returns>Event consumers</returns>
        public IList<IConsumer<T>> GetSubscriptions<T>()
        {
            return EngineContext.Current.ResolveAll<IConsumer<T>>();
        }
    }
}
