#region Using
using OBTAVEL;
#endregion

namespace OBTAVEL.Linker
{
    /// <summary>
    /// Adds nothing to OBTAVELSettingsData, and exists only as a concrete type in this namespace.
    /// </summary>
    public class ProjectSettingsContainer : OBTAVELSettingsData
	{
		public ProjectSettingsContainer()
		{
		}
	}
}
