/*
 * Calls on a custom native template ad.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        String GetTemplateId();
        byte[] GetImageByteArray(String key);
        List<String> GetAvailableAssetNames();
        String GetText(String key);
        void PerformClick(String assetName);
        void RecordImpression();
    }
}
