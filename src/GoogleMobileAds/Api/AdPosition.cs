namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the screen position used to display an ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is the zero value, so an unset AdPosition means Top.
        /// </summary>
        Top,    // The ad is positioned at the top.
        Bottom, // The ad is positioned at the bottom.
    }
}
