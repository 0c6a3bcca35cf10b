using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Plain component; the global Alignment adds only a field.
    /// </summary>
    public class Alignment : MonoBehaviour
    {
    }
}
