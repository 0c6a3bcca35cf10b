using UnityEngine;

namespace OBTAVEL.Linker
{
    /// <summary>
    /// An empty menu path keeps these subclasses out of the Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    public class CanvasBlocker : OBTAVEL.CanvasBlocker
    {
        /// <summary>
        /// Each subclass only adds a LinkerWarning field. All behaviour comes from the OBTAVEL
        /// class of the same name.
        /// </summary>
        public LinkerWarning lm;
    }

    [AddComponentMenu("")]
    public class LangButton : OBTAVEL.Localization.LangButton
    {
        public LinkerWarning lm;
    }

    [AddComponentMenu("")]
    public class LangToggle : OBTAVEL.Localization.LangToggle
    {
        public LinkerWarning lm;
    }

    [AddComponentMenu("")]
    public class QuitMenu : OBTAVEL.QuitMenu
    {
        public LinkerWarning lm;
    }

    [AddComponentMenu("")]
    public class SettingsPanel : OBTAVEL.SettingsPanel
    {
        public LinkerWarning lm;
    }

    [AddComponentMenu("")]
    public class SlidingPanel : OBTAVEL.Localization.SlidingPanel
    {
        public LinkerWarning lm;
    }
}
