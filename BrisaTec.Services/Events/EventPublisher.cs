/*
 * Delivers an event message to each consumer that the subscription service returns for the message
 * type, one after another. A consumer that throws has its exception logged and swallowed, so the
 * remaining consumers still run. After its turn, each consumer is disposed if it implements
 * IDisposable.
 */
using System.Linq;
using BrisaTec.Core.Infrastructure;
using BrisaTec.Services.Logging;

namespace BrisaTec.Services.Events
{
    /// <summary>
    /// Event publisher
    /// </summary>
    public class EventPublisher : IEventPublisher
    {
        private readonly ISubscriptionService _subscriptionService;

        public EventPublisher(ISubscriptionService subscriptionService)
        {
            this._subscriptionService = subscriptionService;
        }

        /// <summary>
        /// Publish to subscribers
        /// </summary>
        /// <typeparam name="T">Event type</typeparam>
        /// <param name="eventMessage">Event message</param>
        public void Publish<T>(T eventMessage)
        {
            var subscriptions = _subscriptionService.GetSubscriptions<T>();
            // The subscriptions are copied to a list first, and the consumers then run in that
            // order on the calling thread.
            subscriptions.ToList().ForEach(x => PublishToConsumer(x, eventMessage));
        }

        private static void PublishToConsumer<T>(IConsumer<T> x, T eventMessage)
        {
            try
            {
                x.HandleEvent(eventMessage);
            }
            catch (System.Exception exc)
            {
                //log error
                var logger = EngineContext.Current.Resolve<ILogger>();
                try
                {
                    // An exception thrown while logging is also caught and ignored.
                    logger.Error(exc.Message, exc);
                }
                catch (System.Exception)
                {
                    //don't throw new exception if occurs
                }
            }
            finally
            {
                // This runs whether or not the handler threw, so a disposable consumer is released
                // after every delivery.
                var disposable = x as System.IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }
    }
}
