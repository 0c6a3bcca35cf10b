namespace OBTAVEL
{
    /// <summary>
    /// A view that is open on screen, registered with ExternalLinksManager while it shows.
    /// </summary>
    public interface IExternalLinkView
    {
        bool IsStatic { get; }

        void Show(bool param);
    }
}
