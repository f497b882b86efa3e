namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the type of the native ad format.
    /// </summary>
    public enum NativeAdType
    {
      /// <summary>
      /// The only type, so it is also the default value.
      /// </summary>
      CustomTemplate = 0
    }
}
