using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args passed in a failed ad load event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message raised with the failed load event.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
