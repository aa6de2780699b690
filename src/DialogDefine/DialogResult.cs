/*
 * Dialog answers; Ok is 0 and so the default, and None comes last.
 */
namespace DialogDefine
{
	public enum DialogResult
	{
		Ok,
		Yes,
		No,
		Cancel,
		None
	}
}
