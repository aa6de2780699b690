/*
 * Value-type pair of a GameFramework Device and the DialogResult it gave.
 */
using GameFramework;
namespace DialogDefine
{
	public struct DialogDoneResult
	{
		public Device Device;
		public DialogResult Answer;
	}
}
