namespace DallaVo.Execution
{
	/// <summary>
	/// The Unity update loop an object registers for.
	/// </summary>
	public enum UpdateType
	{
		Update,
		LateUpdate,
		FixedUpdate
	}

	/// <summary>
	/// What an update callback returns: go on being updated, or leave that update type's list.
	/// </summary>
	public enum UpdateState
	{
		Continue,
		Unregister
	}
}
