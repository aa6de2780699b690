/*
 * Lists uniform font choices: Generic is zero, so it is the enum default, followed by ten numbered
 * specific fonts.
 */
namespace Game {
	public enum eUniformFont {
		// Defaults
		Generic = 0,
		
		// Custom (10 specific)
		Specific1,
		Specific2,
		Specific3,
		Specific4,
		Specific5,
		Specific6,
		Specific7,
		Specific8,
		Specific9,
		Specific10
	}
}
