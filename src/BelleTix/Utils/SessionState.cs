using System.Web;
using System.Web.SessionState;
using SOMSightModels.Utils;

namespace BelleTix.Utils
{
    /// <summary>
    /// The session of the web request (HttpContext.Current) the object is made in; kept, since HttpContext.Current does not follow awaits outside ASP.NET.
    /// </summary>
    public class SessionState : ISessionState
    {
        private readonly HttpSessionState session = HttpContext.Current.Session;

        public object Get(string pKey)
        {
            return session[pKey];
        }
    }
}
