using UnityEngine;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// Plain component; the linker subclass of the same name adds only a field.
    /// </summary>
    public class SlidingPanel : MonoBehaviour
    {
    }
}
