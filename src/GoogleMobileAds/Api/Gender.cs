namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is the zero value and so the default.
        /// </summary>
        Unknown,  // The user's gender is unknown.
        Male,     // The user is male.
        Female,   // The user is female.
    }
}
