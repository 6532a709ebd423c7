using System;

/// <summary>
/// A tutorial step shown to a learner, with a callback once it is learned.
/// </summary>
public interface ITutor
{
    Action OnCompletedTut { get; set; }

    void ShowTut(ITutLearner tutLearner, Action OnCompletedTut = null);
}
