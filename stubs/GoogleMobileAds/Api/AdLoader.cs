// Stand-in for the Google Mobile Ads plug-in (not the real SDK): load logic shared by every ad.
// An ad fills: the loaded callback comes on a later frame, unless MobileAds.NextLoadError is set.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    internal class AdLoader
    {
        private readonly string m_Kind;

        public bool IsLoaded { get; private set; }

        public AdLoader(string kind)
        {
            m_Kind = kind;
        }

        /// <summary>
        /// Reports on a later frame, since callers subscribe after LoadAd.
        /// </summary>
        public void Load(string adUnitId, Action onLoaded, Action<string> onFailed)
        {
            string error = MobileAds.NextLoadError;
            MobileAds.NextLoadError = null;
            Print("load " + adUnitId + (error != null ? " (fails: " + error + ")" : ""));

            Engine.Later(() =>
            {
                if (error != null)
                {
                    onFailed(error);
                    return;
                }

                IsLoaded = true;
                onLoaded();
            });
        }

        /// <summary>
        /// Prints the show and reports whether a loaded ad was there; a shown ad is used up.
        /// </summary>
        public bool Show()
        {
            Print(IsLoaded ? "shown" : "not loaded, nothing shown");
            bool wasLoaded = IsLoaded;
            IsLoaded = false;
            return wasLoaded;
        }

        public void Print(string action)
        {
            Console.WriteLine("[Ads] " + m_Kind + " " + action);
        }
    }
}
