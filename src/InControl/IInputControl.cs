/*
 * Declares read-only boolean queries for a control's change and press state.
 */
namespace InControl
{
	public interface IInputControl
	{
		bool HasChanged { get; }
		bool IsPressed { get; }
		bool WasPressed { get; }
		bool WasReleased { get; }
	}
}
