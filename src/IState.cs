/// <summary>
/// A state of an AbstractFSMBehaviour: entered and exited by SwitchState, run once a frame while
/// current.
/// </summary>
public interface IState
{
    void OnEnter();
    void OnDuring();
    void OnExit();
}
