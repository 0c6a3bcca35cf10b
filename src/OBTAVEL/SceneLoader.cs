using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// The game's scene loader: the framework loader unchanged, reachable from namespace OBTAVEL.
    /// </summary>
    public class SceneLoader : SceneLoaderBase
    {
    }
}
