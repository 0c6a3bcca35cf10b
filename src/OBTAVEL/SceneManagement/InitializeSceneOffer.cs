using System;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Marks a scene offer class the framework creates once at start-up and hands to the loader.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class InitializeSceneOffer : Attribute
    {
    }
}
