using Zentafen.Db.Common;

namespace Zentafen.DataAccess.DAO
{
    /// <summary>
    /// Common base of the data and metadata DAOs over a DbaSession: the session, the site object
    /// (PublicId 0) and the user the DAOs write events for.
    /// </summary>
    public abstract class DAO
    {
        protected readonly IDbSession _dbSession;
        protected Entities.Object _site;
        protected Entities.Object _currentUser;

        /// <summary>
        /// -1 forces the first assignment of any real id to load the user.
        /// </summary>
        private int _currentUserId = -1;

        protected DAO(IDbSession dbSession)
        {
            _dbSession = dbSession;
            // The site is the object whose PublicId is 0; _site stays null if none exists.
            _site = (dbSession?.DbFacade as DbaFacade)?.GetObjectByPublicId(0);
        }

        protected DbaSession DbaSession => _dbSession as DbaSession;

        public int CurrentUserId
        {
            get { return _currentUserId; }
            set
            {
                if (_currentUserId == value) return;
                _currentUserId = value;
                _currentUser = _dbSession.DbFacade.GetObjectByObjectId(_currentUserId) as Entities.Object;
            }
        }
    }
}
