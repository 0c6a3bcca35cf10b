using System;
using UnityEngine;

namespace OBTAVEL.PopularNotify {
    /// <summary>
    /// Start of the plug-in: downloads the popularity data from data_url, and hands it to
    /// HomeChildrenAdsData.InitChildrenAds with itself as the rating handler.
    /// </summary>
    public class PopularityRating : MonoBehaviour {
        /// <summary>
        /// FindAliasInList's answer for an alias missing from the list.
        /// </summary>
        public const int NOT_FOUND = -5;

        /// <summary>
        /// Address of the popularity data (JSON of PopularityData).
        /// </summary>
        public string data_url;

        /// <summary>
        /// 1-based position of this app in the rating list. Below 1 until InitChildrenAds finds it.
        /// </summary>
        public int positionInRatingList;

        PopularityData last_data;

        void Start() {
            if (!string.IsNullOrEmpty(data_url)) {
                StartCoroutine(PopularityData.DownloadData(data_url, OnDataDownloaded));
            }
        }

        /// <summary>
        /// An empty answer means no data (no network or a failed download).
        /// </summary>
        void OnDataDownloaded(string source) {
            if (string.IsNullOrEmpty(source)) {
                return;
            }
            try {
                last_data = JsonUtility.FromJson<PopularityData>(source);
                HomeChildrenAdsData.InitChildrenAds(last_data, this);
            } catch (Exception e) {
                Utils.LogException(e, "PopularityRating: bad popularity data from " + data_url);
            }
        }

        /// <summary>
        /// 0-based index of alias in list, or -5 when it is not there.
        /// </summary>
        public static int FindAliasInList(string alias, string[] list) {
            if (list != null) {
                int index = Array.IndexOf(list, alias);
                if (index >= 0) {
                    return index;
                }
            }
            return NOT_FOUND;
        }

        /// <summary>
        /// Aliases of the last data's rating list installed on this device. The only app known to
        /// be installed is this one.
        /// </summary>
        public string[] GetInstalledAlias() {
            var app_alias = ConstSettings.GetApplicationAlias();
            if (last_data != null && FindAliasInList(app_alias, last_data.rating) != NOT_FOUND) {
                return new string[] { app_alias };
            }
            return new string[0];
        }
    }
}
