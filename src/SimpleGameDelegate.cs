/// <summary>
/// Parameterless callback used for the enter, during and exit handlers of a state.
/// </summary>
public delegate void SimpleGameDelegate();
