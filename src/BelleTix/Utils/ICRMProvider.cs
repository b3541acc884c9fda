/*
 * Provides the CRM connection string through a single-method interface.
 */
namespace BelleTix.Utils
{
    public interface ICRMProvider
    {
        string GetCRMconnectionStrings();
    }
}
