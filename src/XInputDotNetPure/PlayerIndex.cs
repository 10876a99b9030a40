/*
 * Four player slots, One through Four, backed by the values zero to three.
 */
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
