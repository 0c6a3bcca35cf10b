// Stand-in for the DOTween plugin (DG.Tweening): callback delegates and the ease and rotate-mode enums.
namespace DG.Tweening
{
    /// <summary>
    /// Callback without arguments (OnStart, OnComplete, DelayedCall, AppendCallback).
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Callback given the current value (DOVirtual.Float).
    /// </summary>
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Easing curves. OutQuad is the default of every tweener; a sequence plays its time linearly.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        OutElastic,
        InOutElastic
    }

    /// <summary>
    /// How DOLocalRotate reads its end value.
    /// </summary>
    public enum RotateMode
    {
        /// <summary>End angles are absolute; each axis turns the short way round.</summary>
        Fast,
        /// <summary>End angles are added to the angles at the start.</summary>
        LocalAxisAdd
    }
}
