namespace GoogleMobileAds.Api
{
    // Represents gender for targeting purposes.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so it is the default for an unset field.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
