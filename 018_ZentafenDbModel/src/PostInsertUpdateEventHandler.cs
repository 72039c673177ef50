/*
 * Post-insert and post-update listener whose four callbacks do nothing. The synchronous ones
 * return at once and the asynchronous ones return an already completed task, so registering it
 * adds no work after inserts or updates.
 */
using NHibernate.Event;
using NHibernate.Persister.Entity;
using Zentafen.DbModel.Entities;
using System.Threading.Tasks;
using System.Threading;

namespace Zentafen.DbModel
{
    public class PostInsertUpdateEventHandler : IPostInsertEventListener, IPostUpdateEventListener
    {
        public Task OnPostInsertAsync(PostInsertEvent @event, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void OnPostInsert(PostInsertEvent @event)
        {
        }

        public Task OnPostUpdateAsync(PostUpdateEvent @event, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void OnPostUpdate(PostUpdateEvent @event)
        {
        }
    }
}
