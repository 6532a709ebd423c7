/// <summary>
/// A named state whose enter, during and exit work is given as delegates; an unset one does
/// nothing.
/// </summary>
public class BaseState : IState
{
    public string name;

    public SimpleGameDelegate OnEnterState;
    public SimpleGameDelegate OnDuringState;
    public SimpleGameDelegate OnExitState;

    public BaseState(string name)
    {
        this.name = name;
    }

    public void OnEnter()
    {
        if (OnEnterState != null)
            OnEnterState();
    }

    public void OnDuring()
    {
        if (OnDuringState != null)
            OnDuringState();
    }

    public void OnExit()
    {
        if (OnExitState != null)
            OnExitState();
    }

    public override string ToString()
    {
        return name;
    }
}
