/*
 * Holds an error class, message and stack trace parsed from a log entry; ToString puts the first
 * two on one line and the trace below.
 */
namespace Alsanor.Services.ErrorTracking.Utility
{
    public class ParsedException
    {
        public string errorClass;
        public string errorMessage;
        public string stackTrace;

        public override string ToString()
        {
            return string.Format("errorClass:{0}, errorMessage:{1}\n{2}", errorClass, errorMessage, stackTrace);
        }
    }
}
