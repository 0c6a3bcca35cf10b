namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// An offer's answer when shown or closed: IsBusy means it put something on screen, such as
    /// an interstitial.
    /// </summary>
    public enum OfferReply
    {
        Ok,
        IsBusy
    }
}
