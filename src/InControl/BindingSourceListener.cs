/*
 * Declares a parameterless Reset and a Listen that returns a BindingSource for an InputDevice.
 */
namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
