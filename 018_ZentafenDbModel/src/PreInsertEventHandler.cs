/*
 * Pre-insert listener that returns true for every insert event, in both its synchronous and
 * asynchronous forms, without changing the entity or the event.
 */
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Persister.Entity;
using Zentafen.DbModel.Entities;
using System.Threading;
using System.Threading.Tasks;
using Zentafen.DbModel.DAO;

namespace Zentafen.DbModel
{
    public class PreInsertEventHandler : IPreInsertEventListener
    {
        public Task<bool> OnPreInsertAsync(PreInsertEvent @event, CancellationToken cancellationToken)
        {
            var obj = @event.Entity as AttributeValue;

            return Task.FromResult(true);
        }

        public bool OnPreInsert(PreInsertEvent @event)
        {
            var obj = @event.Entity as AttributeValue;

            // NHibernate reads this return value as the veto flag for the insert.
            return true; //veto
        }
    }
}
