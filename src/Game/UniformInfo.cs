using UnityEngine;

namespace Game
{
    /// <summary>
    /// The uniform a team wears in the current game: which one, its lettering, the full body
    /// texture and the team colours used on gloves and helmets.
    /// </summary>
    public class UniformInfo
    {
        public UniformInfo()
        {
            Clear();
        }

        public eUniform Id { get; set; }

        public CYVERAUniformTextInfo TextInfo { get; set; }

        public Texture2D FullBodyTexture { get; set; }

        public Color TeamColor { get; set; }

        public Color BattingGloveColor { get; set; }

        public Color BattingHelmetColor { get; set; }

        /// <summary>
        /// Forgets the uniform: no uniform, lettering or texture, and white colours.
        /// </summary>
        public void Clear()
        {
            Id = eUniform.None;
            TextInfo = null;
            FullBodyTexture = null;
            TeamColor = Color.white;
            BattingGloveColor = Color.white;
            BattingHelmetColor = Color.white;
        }
    }
}
