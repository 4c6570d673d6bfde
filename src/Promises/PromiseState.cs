using UnityEngine;

namespace Promises
{
    /// <summary>
    /// Promise state
    /// </summary>
    public enum PromiseState : byte
    {
        /// <summary>
        /// Declared first so a default PromiseState is Unfulfilled, still pending.
        /// </summary>
        Unfulfilled,
        Failed,
        Fulfilled
    }
}
