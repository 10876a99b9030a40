/*
 * Offers Oval or Rectangle sprite shapes; Oval is the zero default value.
 */
namespace InControl
{
	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}
}
