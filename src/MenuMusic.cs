/*
 * Plays musicClip through AudioControllerBase as soon as this component awakes.
 */
using UnityEngine;
using OBTAVEL.Audio;

public class MenuMusic : MonoBehaviour
{
    public AudioClip musicClip;

    void Awake()
    {
        AudioControllerBase.PlayMusic(musicClip, 1f, true);
    }
}
