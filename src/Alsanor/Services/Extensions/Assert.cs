/*
 * Static-only guard whose That throws ArgumentException with an SDK-prefixed message when the
 * condition is false.
 */
using System;

namespace Alsanor.Services.Extensions
{
    public class Assert
    {
        private Assert()
        {

        }

        public static void That(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException("[SBS-SDK] Invalid Argument: " + message);
        }
    }
}
