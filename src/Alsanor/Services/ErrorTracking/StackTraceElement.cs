/*
 * Holds one stack frame's method, file and position; line and column start at -1.
 */
namespace Alsanor.Services.ErrorTracking
{
    public class StackTraceElement
    {
        public string method;
        public string file;
        public bool inProject;
        public int lineNumber = -1;
        public int columnNumber = -1;
    }
}
