/*
 * Selects Percent or Pixels as the measuring unit; Percent is the default.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
