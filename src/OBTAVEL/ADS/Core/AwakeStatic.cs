using System;
using System.Collections.Generic;

namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// Marks a static method the framework runs once at start-up, before the first scene loads.
    /// The method calls Done for its type; a type that is done is not run again.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AwakeStatic : Attribute
    {
        static readonly HashSet<Type> done_types = new HashSet<Type>();

        public static void Done(Type type)
        {
            done_types.Add(type);
        }

        public static bool IsDone(Type type)
        {
            return done_types.Contains(type);
        }
    }
}
