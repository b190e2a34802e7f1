// 状态机中的一个状态（PlayerAnimation 的动画状态）
public interface IState
{
	StateName Name { get; }
	/// <summary>
	/// Has a setter, so the owning machine can be attached after construction.
	/// </summary>
	IStateMachine SuperState { get; set; }
	void OnEnterState();
	void StateUpdate();
	void OnExitState();
}
