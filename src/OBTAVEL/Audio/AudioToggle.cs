/*
 * Toggle linked to sound muting or to vibration. On enable it shows the current setting, and it
 * writes changes back. A Music toggle, or a Vibro toggle on a platform Vibration does not allow,
 * deactivates itself in Awake. The toggle value means off: true is muted or vibration disabled.
 */
using UnityEngine;

namespace OBTAVEL.Audio
{
    [AddComponentMenu("Audio/Audio Toggle", 100)]
    public class AudioToggle : ToggleButton
    {
        public enum Toggles
        {
            Music,
            Sounds,
            Vibro
        }

        public Toggles ToggleType;

        private bool active = false;

        protected override void Awake()
        {
            if (ToggleType == Toggles.Music || (ToggleType == Toggles.Vibro && !Vibration.IsAllowPlatform(Application.platform)))
            {
                gameObject.SetActive(false);
            }
            else
            {
                base.Awake();
            }
        }

        private void OnEnable()
        {
            SetValues();
        }

        private void SetValues()
        {
            // active stays false while SetToggle runs, so any OnValueChanged it raises does not
            // write the loaded value back.
            active = false;

            bool val = false;
            switch (ToggleType)
            {
                case Toggles.Music:
                    val = AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
                    break;
                case Toggles.Sounds:
                    val = AudioController.GetGroup(StreamGroup.FX).IsMuted();
                    break;
                case Toggles.Vibro:
                    val = !Vibration.IsEnabled();
                    break;
            }
            SetToggle(val);

            active = true;
        }

        /// <summary>
        /// Music has no case here, so a Music toggle never changes anything.
        /// </summary>
        protected override void OnValueChanged(bool param)
        {
            if (active)
            {
                switch (ToggleType)
                {
                    case Toggles.Sounds:
                        // Sounds mutes all streams through AudioControllerBase, while SetValues
                        // reads only the FX group's mute state.
                        AudioControllerBase.MuteAllStreams(param);
                        break;
                    case Toggles.Vibro:
                        Vibration.SetEnabled(!param);
                        break;
                }
            }
        }
    }
}
