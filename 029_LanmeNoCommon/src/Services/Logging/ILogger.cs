/*
 * Writes a single text message to a log.
 */
namespace LanmeNo.Common.Services.Logging
{
    public interface ILogger
    {
        void LogMessage(string message);
    }
}
