/*
 * Adds no members to NativeBannerAdLifecycle; it is only a concrete subclass.
 */
using OBTAVEL.ADS.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL.ADS
{
    public class NativeBannerLifecycle : NativeBannerAdLifecycle
    {
    }
}
