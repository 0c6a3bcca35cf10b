using UnityEngine;
using System;

namespace UnityToolbag
{
	/// <summary>
	/// Attribute defining a property field to be drawn as a popup listing
	/// all sorting layer names in the project.
	/// </summary>
	public class SortingLayerAttribute : PropertyAttribute
	{
	}
}
