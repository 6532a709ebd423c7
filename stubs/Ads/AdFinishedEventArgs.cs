// Stand-in for the Vungle SDK's AdFinishedEventArgs: how a played ad ended.
using System;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
    public bool WasCallToActionClicked { get; set; }
}
