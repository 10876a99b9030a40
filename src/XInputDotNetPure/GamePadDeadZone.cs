/*
 * Three dead zone modes; Circular has value zero and is the default.
 */
namespace XInputDotNetPure
{
    public enum GamePadDeadZone
    {
        Circular,
        IndependentAxes,
        None
    }
}
