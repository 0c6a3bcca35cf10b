/*
 * On each click, plays the configured click sound even while paused and makes a 20 vibration
 * pulse. Play is static so code can call it too.
 */
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Audio/Click Sound", 100)]
    public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
    {

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Play();
        }

        public static void Play()
        {
            AudioControllerBase.Play(OBTAVELSettings.settings.click_btn_sound).IgnorePause().Start();
            Vibration.Vibrate(20);
        }
    }
}
