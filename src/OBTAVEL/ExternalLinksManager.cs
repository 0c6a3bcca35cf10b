/*
 * Holds the open views in one shared list that only AddLink and DeleteLink change.
 */
using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Keeps the list of open views.
    /// </summary>
    public static class ExternalLinksManager
    {
        static readonly List<IExternalLinkView> links = new List<IExternalLinkView>();

        public static void AddLink(IExternalLinkView link)
        {
            // A view already listed is skipped, so one DeleteLink call always takes it out.
            if (!links.Contains(link))
            {
                links.Add(link);
            }
        }

        public static void DeleteLink(IExternalLinkView link)
        {
            links.Remove(link);
        }
    }
}
