using NLog;
using NLog.Config;

namespace NLogWrapper
{
    public interface INlogger
    {
        void LogError(string message);

        /// <summary>
        /// Sets a variable of the logging configuration (e.g. "SerialNr"), so layouts that use
        /// ${var:name} carry the new value from then on.
        /// </summary>
        void ChangeVarInCfg(string name, string value);
    }

    /// <summary>
    /// A named NLog logger; the targets come from NLog's own configuration (NLog.config).
    /// </summary>
    public class Nlogger : INlogger
    {
        private readonly Logger logger;

        public Nlogger(string name)
        {
            logger = LogManager.GetLogger(name);
        }

        public void LogError(string message)
        {
            logger.Error(message);
        }

        public void ChangeVarInCfg(string name, string value)
        {
            if (LogManager.Configuration == null)
            {
                LogManager.Configuration = new LoggingConfiguration();
            }
            LogManager.Configuration.Variables[name] = value;
            LogManager.ReconfigExistingLoggers();
        }
    }
}
