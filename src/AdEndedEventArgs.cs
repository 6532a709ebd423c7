using System;

/// <summary>
/// How a shown ad ended, as reported by the ad network wrappers.
/// </summary>
public class AdEndedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
    public bool IsFailedToLoad { get; set; }
    public bool WasCallToActionClicked { get; set; }
    public double TimeWatched { get; set; }
}
