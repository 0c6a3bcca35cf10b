using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Build settings. Outside the editor the target platform is the running one.
    /// </summary>
    public static class EditorOBTAVELSettings
    {
        public static RuntimePlatform GetTargetPlatform()
        {
            return Application.platform;
        }
    }
}
