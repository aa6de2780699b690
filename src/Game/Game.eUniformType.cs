/*
 * Names the five uniform variants a team can wear, with None at -1 before them.
 */
namespace Game
{
	public enum eUniformType {
		None = -1,
		Home,
		Away,
		Alternate,
		Alternate02,
		Retro,

		/// <summary>
		/// Count follows Retro, so it equals 5, the number of real variants.
		/// </summary>
		Count
	}
}
