/*
 * Two button states; Pressed has value zero, so it is the default.
 */
namespace XInputDotNetPure
{
    public enum ButtonState
    {
        Pressed,
        Released
    }
}
