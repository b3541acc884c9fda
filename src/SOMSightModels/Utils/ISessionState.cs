/*
 * Exposes one untyped lookup by key; callers cast the returned object themselves.
 */
namespace SOMSightModels.Utils
{
    public interface ISessionState
    {
        object Get(string pKey);
    }
}
