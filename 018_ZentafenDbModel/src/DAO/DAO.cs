/*
 * Base for data-access classes that share one NHibernate session. Construction looks up the site
 * object whose PublicId is 0, and setting CurrentUserId loads the matching user object from the
 * same session.
 */
using System;
using System.Linq;
using Zentafen.DbModel.Entities;
using NHibernate;

namespace Zentafen.DbModel.DAO
{
    public abstract class DAO
    {
        protected ISession _NHSession;
        protected Entities.Object _site;
        protected Entities.Object _currentUser;
        
        private int _currentUserId = -1;
        public int CurrentUserId
        {
            get { return _currentUserId; }
            set
            {
                // Setting the same id again skips the session lookup, so the user object already
                // loaded is kept.
                if (_currentUserId == value)
                    return;
                _currentUserId = value;
                _currentUser = _NHSession.Get<Entities.Object>(_currentUserId);
            }
        }

        protected DAO(ISession session)
        {
            _NHSession = session;
            var sites = _NHSession.CreateCriteria(typeof(Entities.Object))
              .Add(NHibernate.Criterion.Restrictions.Eq("PublicId", 0))
              .List<Entities.Object>();
            // If no object has PublicId 0, _site stays null.
            _site = sites.FirstOrDefault();
        }
    }
}
