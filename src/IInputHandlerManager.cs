namespace DallaVo
{
	/// <summary>
	/// A manager that may claim a pointer, so TouchManager treats that touch as a UI touch.
	/// </summary>
	public interface IInputHandlerManager
	{
		bool IsHandlingInput(int pointerId);
	}
}
