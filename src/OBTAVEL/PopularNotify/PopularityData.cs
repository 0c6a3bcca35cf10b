/*
 * Serializable popularity data read by HomeChildrenAdsData: the app rating, per-app children
 * flags, ad lists and localized notification text. DownloadData fetches the raw text as a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

namespace OBTAVEL.PopularNotify {

    [System.Serializable]
    public class PopularityData {

        public int version = 0;
        public int delayUpdateDays = 0;

        public WeekByCount[] scheduleOfWeek;
        public int[] triggerTime;

        public string[] rating;
        /// <summary>
        /// One byte per rating entry, in the same order; above zero marks a children game and gives
        /// its card count.
        /// </summary>
        public byte[] isChildrens;
        public int[] adsAlias;
        public string[] adsContent;

        public string[] languages;
        public string[] localTitle;
        public string[] localMessage;

        /// <summary>
        /// Invokes the callback exactly once, with an empty string when offline or on a download
        /// error.
        /// </summary>
        public static IEnumerator DownloadData(string url, System.Action<string> callback) {

            string source = string.Empty;
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                using (WWW downloader = new WWW(url)) {
                    yield return downloader;
                    // Wait for download to complete
                    while (!downloader.isDone) {
                        yield return null;
                    }
                    if (string.IsNullOrEmpty(downloader.error)) {
                        source = downloader.text;
                    } else {
                        // The error is logged, and source stays empty for the callback.
                        Debug.LogError("PopularityData: data download error: " + downloader.error + ". URL:" + url);
                    }
                }
            }
            if (callback != null) {
                callback(source);
            }
        }
    }
}
