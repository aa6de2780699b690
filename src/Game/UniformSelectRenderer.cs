/*
 * Renders uniform selection data and loads uniform textures by name. SetData stores the data and
 * calls SetVisual. SetUniformTexture loads a Texture2D from Resources under the "Uniforms/" folder
 * and assigns it to _uniformTexture, and UnloadUniformTexture releases that asset.
 */
using UnityEngine;

namespace Game
{
    public class UniformSelectRenderer : UIRenderer<UniformSelectionData>
    {
        private static readonly string kUniformTexturePath = "Uniforms/";

        public enum eUniformType
        {
            Home,
            Away,
            Alt,
            Retro
        }

        public UniformSelectionData Data { get; protected set; }
        public UITexture UniformTexture { get { return _uniformTexture; } }

        [SerializeField]
        private UITexture _uniformTexture;

        public override void SetData(UniformSelectionData obj)
        {
            Data = obj;
            SetVisual();
        }

        private void SetVisual()
        {
        }

        public void SetUniformTexture(eUniform uniform)
        {
            if (_uniformTexture != null)
            {
                // The path is built from the enum member's name, so each member needs a texture of
                // exactly that name in a Resources "Uniforms" folder.
                _uniformTexture.mainTexture = Resources.Load<Texture2D>(kUniformTexturePath + uniform.ToString());
            }
        }

        public void UnloadUniformTexture()
        {
            // This unloads whatever texture is currently assigned but leaves the reference in
            // place on the UITexture.
            if (_uniformTexture != null)
                Resources.UnloadAsset(_uniformTexture.mainTexture);
        }
    }
}
