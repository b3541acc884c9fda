/*
 * ErrorLoggerUtility implements this by appending the message to a log file.
 */
namespace IBelleTix.Utils
{
    public interface IErrorLoggerUtility
    {
        void LogError(string pMessage);
    }
}
