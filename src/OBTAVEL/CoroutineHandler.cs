using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Runs coroutines for code that has no component of its own, on a hidden object that
    /// survives scene loads. The object is created on first use and again if it was destroyed.
    /// </summary>
    public static class CoroutineHandler
    {
        static Runner runner;

        public static Coroutine Start(IEnumerator routine)
        {
            if (!runner)
            {
                var holder = new GameObject("CoroutineHandler");
                Object.DontDestroyOnLoad(holder);
                runner = holder.AddComponent<Runner>();
            }
            return runner.StartCoroutine(routine);
        }

        /// <summary>
        /// The component the coroutines run on.
        /// </summary>
        class Runner : MonoBehaviour
        {
        }
    }
}
