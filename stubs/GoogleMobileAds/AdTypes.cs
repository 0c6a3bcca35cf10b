// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): banner position and size types.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Where a banner sits on the screen.
    /// </summary>
    public enum AdPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        Center,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// A banner's size.
    /// </summary>
    public class AdSize
    {
        public int Width { get; }

        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
