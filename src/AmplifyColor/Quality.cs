/*
 * Quality levels Mobile (0) and Standard (1) within the AmplifyColor namespace.
 */
namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}
