/*
 * Empty component that only adds an entry to the component menu.
 */
using UnityEngine;

namespace UnityToolbag
{
	[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
	public class SortingLayerExposed : MonoBehaviour
	{
	}
}
