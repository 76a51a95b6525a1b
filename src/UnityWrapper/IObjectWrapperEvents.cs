using DallaVo.Execution;

namespace DallaVo.UnityWrapper
{
	/// <summary>
	/// The update callbacks that the update manager calls on a registered object.
	/// </summary>
	public interface IObjectWrapperEvents
	{
		UpdateState OnUpdate();
		UpdateState OnLateUpdate();
		UpdateState OnFixedUpdate();
	}

	/// <summary>
	/// The update callbacks of a behaviour.
	/// </summary>
	public interface IBehaviourEvents : IObjectWrapperEvents
	{
	}
}
