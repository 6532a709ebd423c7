using System;

/// <summary>
/// Something a tutorial waits on; it raises OnLearningCompleted with the tutorial type once the
/// step is done.
/// </summary>
public interface ITutLearner
{
    Action<TUT_TYPE> OnLearningCompleted { get; set; }
}
