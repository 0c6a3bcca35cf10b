namespace OBTAVEL
{
    /// <summary>
    /// Numbers of the audio stream groups passed to AudioControllerBase.GetGroup and PlaySound.
    /// </summary>
    public static class StreamGroup
    {
        public const int FX = 0;
        public const int MUSIC = 2;
    }
}
