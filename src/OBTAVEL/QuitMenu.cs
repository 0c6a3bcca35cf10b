using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Plain component; the linker subclass of the same name adds only a field.
    /// </summary>
    public class QuitMenu : MonoBehaviour
    {
    }
}
