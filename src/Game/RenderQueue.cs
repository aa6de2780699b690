using UnityEngine;

namespace Game
{
	/*
	 * All of our render queue constants.  Generally, we should
	 * never render to the Background queue, and Geometry is what
	 * you expect it should be.  
	 * 
	 * KEEP THE NUMBERS THE SAME.  Player and Equipment render just
	 * after Geometry, in that order, and AlphaTest after both.
	 */
	public static class RenderQueue
    {
		/// <summary>
		/// These are mutable statics, not constants; assigning one changes the order for every
		/// caller.
		/// </summary>
		public static int Background = 1000;
        public static int Geometry   = 2000;
		/// <summary>
		/// Player and Equipment draw right after opaque geometry, before alpha-tested objects at
		/// 2450.
		/// </summary>
		public static int Player     = Geometry + 1;
		public static int Equipment  = Geometry + 2;
        public static int AlphaTest  = 2450;
        public static int Transparent = 3000;
        public static int Overlay    = 4000;
    }
}
