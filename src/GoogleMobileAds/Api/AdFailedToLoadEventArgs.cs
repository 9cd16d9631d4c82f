#if UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS)

using System;

namespace GoogleMobileAds.Api
{

/// <summary>
/// Event data for an advertisement that failed to load.
/// </summary>
public class AdFailedToLoadEventArgs : EventArgs
{
    /// <summary>
    /// Creates a new instance of AdFailedToLoadEventArgs.
    /// </summary>
    public AdFailedToLoadEventArgs() {}

    /// <summary>
    /// Gets or sets the message from Google about the specific failure in loading the advertisement.
    /// </summary>
    public string Message { get; set; }
}

} // namespace GoogleMobileAds.Api
#endif
