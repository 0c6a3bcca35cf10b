namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Base of the rate-me offer: the plain scene offer rules.
    /// </summary>
    public class RataMeBaseOffer : SceneOfferBase
    {
    }
}
