/// <summary>
/// A state that itself holds states, switched and looked up by StateName.
/// </summary>
public interface IStateMachine : IState
{
    void SetState(StateName stateName);
    IState GetState(StateName stateName);
}
