namespace BravaRex.Common
{
    using System;

    /// <summary>
    /// Preconditions of the tuning stack.
    /// </summary>
    public static class Contract
    {
        /// <summary>
        /// Logs and throws when the condition does not hold.
        /// </summary>
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Log.LogError("Assertion failed: " + message);
                throw new InvalidOperationException(message);
            }
        }
    }
}
