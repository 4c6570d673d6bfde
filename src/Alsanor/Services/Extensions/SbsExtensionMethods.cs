/*
 * Compares an HttpStatusCode with integer codes or another status. In returns true when any listed
 * code matches and false for an empty list; for example, NotFound.In(400, 404) is true because
 * NotFound is 404.
 */
using System.Net;

namespace Alsanor.Services.Extensions
{
    public static class SbsExtensionMethods
    {
        public static bool Is(this HttpStatusCode statusCode, int intCode)
        {
            return (int)statusCode == intCode;
        }

        public static bool Is(this HttpStatusCode statusCode, HttpStatusCode other)
        {
            return statusCode == other;
        }

        public static bool In(this HttpStatusCode statusCode, params int[] intCodes)
        {
            foreach (int intCode in intCodes)
            {
                if ((int)statusCode == intCode)
                    return true;
            }
            return false;
        }
    }
}
