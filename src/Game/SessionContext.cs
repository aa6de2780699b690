/*
 * Wraps a session component built from the given session as the context's only component.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class SessionContext : GFContext
    {
        SessionComponent _sessionComponent;

        public SessionContext(GFAsyncTaskMgr asyncTaskMgr, Session session)
            : base(asyncTaskMgr)
        {
            _sessionComponent = new SessionComponent(session);
            AddContextComponent(_sessionComponent);
        }
    }
}
