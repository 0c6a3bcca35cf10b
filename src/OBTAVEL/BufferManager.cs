using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Values kept in memory for the session only; nothing is saved.
    /// </summary>
    public static class BufferManager
    {
        static readonly Dictionary<BufferManagerVars, object> vars = new Dictionary<BufferManagerVars, object>();

        public static void SetVar<T>(BufferManagerVars key, T value)
        {
            vars[key] = value;
        }

        /// <summary>
        /// default(T) when the key was never set or holds a value of another type.
        /// </summary>
        public static T GetVar<T>(BufferManagerVars key)
        {
            object value;
            if (vars.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }
    }
}
