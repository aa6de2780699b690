/*
 * Declares an empty debug menu Page titled Pitch.
 */
using GameFramework.debug;
using GameFramework.debug.control;

namespace Game.debug{

	public class PitchPage : Page {

		public PitchPage() : base("Pitch")
		{

		}

	}

}
