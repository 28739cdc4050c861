/*
 * Defines three keyboard modes; Default is zero, so it is any unset mode's value.
 */
namespace VELDATIX.VirtualKeyboard
{
	public enum KeyboardMode
	{
		Default,
		Extended,
		Custom
	}
}
