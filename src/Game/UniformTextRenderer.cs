/*
 * Renders a player's last name and back number in uniform styling through an offscreen camera, and
 * caches the textures by player and uniform text ID with reference counts. Two UniformLabel
 * groups, built on the first Update, hold the styled labels. Acquire renders at once and reads the
 * pixels back, while AsyncAcquire queues requests and lets AndroidUniformTextRenderer produce one
 * texture at a time, delivered through OnTextureReady. Release drops a reference and destroys the
 * texture when none remain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
	/// <summary>
	/// Holds a main label, its outline labels and a shadow label, which all get the same text and
	/// font and differ only in color and offset.
	/// </summary>
	public class UniformLabel : IDisposable {
		#region Properties
		private CurvedUILabel _mainLabel;
		private List<CurvedUILabel> _outline1;
		private CurvedUILabel _shadow;
		#endregion Properties

		#region Init
		public UniformLabel(UIPanel panel, CurvedUILabel mainLabel, List<CurvedUILabel> outline1, CurvedUILabel shadow) {
			_mainLabel = mainLabel;
			_outline1 = outline1;
			_shadow = shadow;
		}
		#endregion Init

		#region Public functions
		/// <summary>
		/// A null info falls back to a default CYVERAUniformLabelInfo, so callers may pass labels
		/// with no styling set.
		/// </summary>
		public void Apply(CYVERAUniformLabelInfo info, Font font, string text) {
			if(info == null) { info = new CYVERAUniformLabelInfo(); }
			SetLabel(_mainLabel, font, text, info);
			// The outline is shifted by outlineTickness1, and the shadow is shifted by both
			// thicknesses on top of its distance. Example: thicknesses 2 and 1 with shadowDistance
			// (4, -4) give outline offset (2, 2) and shadow offset (7, -7). A zero shadow
			// component stays zero, since its sign is 0.
			var outlineShift = info.outlineTickness1;
			// With outline1 off, the outline labels get an empty string and are blanked; with
			// shadow off, the shadow is blanked the same way.
			SetOutline(_outline1, info, font, info.outline1 ? text : string.Empty, info.outlineColor1, outlineShift);
			outlineShift += info.outlineTickness2;
			SetShadow(_shadow, info, font, info.shadow ? text : string.Empty, info.shadowColor, new Vector2(System.Math.Sign(info.shadowDistance.x) * outlineShift + info.shadowDistance.x, System.Math.Sign(info.shadowDistance.y) * outlineShift + info.shadowDistance.y));
		}
		#endregion Public functions

		#region Private functions
		private void SetLabel(CurvedUILabel label, Font font, string text, CYVERAUniformLabelInfo info) {
			SetLabel(label, font, text, info.color, info.fontSize, info.offset, info.HSpacing);
		}

		private void SetLabel(CurvedUILabel label, Font font, string text, Color color, int fontSize, Vector2 offset, int spacing) {
			// Every apostrophe in the text is shown as a comma.
			text = (text.Contains("'")) ? text.Replace("'", ",") : text;
			label.ambigiousFont = font;
			label.text = text;
			label.color = color;
			label.fontSize = fontSize;
			label.height = fontSize;
			label.spacingX = spacing;
			label.transform.localPosition = offset;
		}

		/// <summary>
		/// Every outline label is placed at the same diagonal offset from the text.
		/// </summary>
		private void SetOutline(List<CurvedUILabel> labels, CYVERAUniformLabelInfo info, Font font, string text, Color color, float tickness) {
			foreach(var label in labels) {
				SetLabel(label, font, text, color, info.fontSize, info.offset + new Vector2(tickness, tickness), info.HSpacing);
			}
		}

		private void SetShadow(CurvedUILabel label, CYVERAUniformLabelInfo info, Font font, string text, Color color, Vector2 distance) {
			SetLabel(label, font, text, color, info.fontSize, info.offset + new Vector2(distance.x, distance.y), info.HSpacing);
		}

		private CurvedUILabel CloneLabel(UIPanel panel, CurvedUILabel prefab, int depth) {
			var clone = NGUITools.AddChild(panel.gameObject, prefab.gameObject);
			var curveLabel = clone.GetComponent<CurvedUILabel>();
			curveLabel.depth = depth;
			return curveLabel;
		}

		private List<CurvedUILabel> CreateOutline(UIPanel panel, CurvedUILabel mainLabel, int depth) {
			var outlines = new List<CurvedUILabel>();
			for(var i=0;i<8;i++) {
				outlines.Add(CloneLabel(panel, mainLabel, depth));
			}
			return outlines;
		}
		#endregion Private functions
		
		#region IDisposable implementation
		public void Dispose () {}
		#endregion IDisposable implementation
	}
    public class UniformTextRenderer : ManagerSingleton<UniformTextRenderer>, IAsyncInitialization {
		#region Properties
		public class FacialHairInfo {
			public FacialHairInfo(Texture2D texture, Color color) {
				Texture = texture;
				Color = color;
			}
			
			public Texture2D Texture { get; private set; }
			public Color Color { get; private set; }
		}
		
		/// <summary>
		/// Equality compares player ID and uniform. The hash is a Jenkins96 hash of the player ID
		/// text followed by the uniform name, computed once in the constructor, so equal keys
		/// always share a hash.
		/// </summary>
		public class Key {
			public Key(int playerId, eUniform uniform) {
				PlayerId = playerId;
				Uniform = uniform;
				
				var s = PlayerId.ToString() + Uniform.ToString();
				hash = GameFramework.Hash.Jenkins96.ComputeHash(Utilities.GetBytes(s));
			}
			
			public int PlayerId { get; private set; }
			public eUniform Uniform { get; private set; }
			public override bool Equals (object obj) {
				var key = obj as Key;
				return key != null && PlayerId == key.PlayerId && Uniform == key.Uniform;
			}
			
			public override int GetHashCode () {
				return hash;
			}
			
			int hash;
		}
		
		public class UniformTextTexture {
			public UniformTextTexture(Key key, Texture2D texture) {
				Key = key;
				Texture = texture;
			}
			
			public Key Key { get; private set; }
			public Texture2D Texture { get; private set; }
		}
	
		public event OnInitialized Initialized = (a) => {};
	
		[SerializeField] Camera _camera;

		[SerializeField] CurvedUILabel _nameLabel;
		[SerializeField] List<CurvedUILabel> _nameOutline1Labels;
		[SerializeField] CurvedUILabel _nameShadowLabel;

		[SerializeField] CurvedUILabel _backNumberLabel;
		[SerializeField] List<CurvedUILabel> _backNumberOutlineLabels;
		[SerializeField] CurvedUILabel _backNumberShadowLabel;

		UniformLabel _name;
		UniformLabel _backNumber;
		/// <summary>
		/// Set from PrepareTextRender until OnTextureReady, while the shared labels hold an
		/// asynchronous request's text.
		/// </summary>
		bool _busy = false;

		class AndroidUniformTextTextureRequest {
			public PlayerData PlayerData { get; set; }
			public UniformInfo UniformInfo { get; set; }
			public FacialHairInfo FacialInfo { get; set; }
			public Action<UniformTextRenderer.UniformTextTexture> Callback { get; set; }
		}
		
		/// <summary>
		/// Asynchronous requests in arrival order; the head is the one being rendered, and it stays
		/// listed until its texture arrives.
		/// </summary>
		List<AndroidUniformTextTextureRequest> _pendingRequests = new List<AndroidUniformTextTextureRequest>();
		
		Dictionary<Key, GameFramework.RefCounted<UniformTextTexture>> _textures = new Dictionary<Key, GameFramework.RefCounted<UniformTextTexture>>();
		#endregion Properties

		bool initialized = false;

		/// <summary>
		/// The camera is off except while a render is in progress.
		/// </summary>
		protected override void Init() {
			base.Init();
			_camera.enabled = false;
		}

		[SerializeField] UIPanel _panel;

		/// <summary>
		/// Applies the uniform's styling to both labels with fixed sample text. It needs the labels
		/// built by the first Update, and it gets a null font if no loaded bundle holds that font.
		/// </summary>
		public void PrepareFont(UniformInfo uniformInfo) {
			string fontPath = GetFontPath(uniformInfo.TextInfo.Font);
			Font font = null;
			ResourceStreamer.Instance.TryGetAsset<Font>(fontPath, out font);

			_name.Apply(uniformInfo.TextInfo.NameLabel, font, "prepare");
			_backNumber.Apply(uniformInfo.TextInfo.BackNumberLabel, font, "12");
		}

		public System.Collections.IEnumerator AsyncPrepareFont(UniformInfo uniformInfo) {
			// Waits frame by frame until no asynchronous render holds the labels, so their pending
			// text is not replaced.
			while(_busy) { yield return new WaitForEndOfFrame(); }
			PrepareFont(uniformInfo);
		}

		#region Private functions
		void Update() {
			if (!initialized) {
				var nameLabel = GameObject.Find("NameLabel");

				initialized = true;

				_name = new UniformLabel(_panel, _nameLabel, _nameOutline1Labels, _nameShadowLabel);
				_backNumber = new UniformLabel(_panel, _backNumberLabel, _backNumberOutlineLabels, _backNumberShadowLabel);

				Initialized(this);
			}
		}

		void OnTextureReady() {
            _busy = false;
			// Unsubscribing first keeps a single handler attached, since PrepareTextRender
			// subscribes again for the next request.
			AndroidUniformTextRenderer.Instance.TextureReadyCallback -= OnTextureReady;
			// The texture just produced belongs to the head of the queue, which is the request
			// last passed to PrepareTextRender.
			var key = new UniformTextRenderer.Key(_pendingRequests[0].PlayerData.Id, _pendingRequests[0].UniformInfo.TextInfo.Id);
            var texture = new UniformTextTexture(key, AndroidUniformTextRenderer.Instance.TextureResult);
            var refCountedTexture = new RefCounted<UniformTextTexture>(texture);
            // A request for a key already stored keeps the stored entry and adds a reference to it;
            // the newly built texture is destroyed and its callback gets the stored one.
            if (!_textures.ContainsKey(key)) { _textures.Add(key, refCountedTexture); }
            else { refCountedTexture = _textures[key]; refCountedTexture.Acquire(); DestroyTexture2D(texture.Texture); texture = refCountedTexture.Object; }
			_pendingRequests[0].Callback(texture);
			
			// The head leaves the queue only after its callback has run. Then the next request
			// starts, or the camera is switched off when none are left.
			_pendingRequests.RemoveAt(0);
			if (_pendingRequests.Count > 0) {
				PrepareTextRender(_pendingRequests[0].PlayerData, _pendingRequests[0].UniformInfo.TextInfo, _pendingRequests[0].FacialInfo);
			} else {
				_camera.enabled = false;
			}
		}

		/// <summary>
		/// A cached key is served at once with an added reference. Otherwise the request is queued,
		/// and rendering starts only if it is the sole entry. Two requests for one key made before
		/// the first finishes both queue, and the second takes the duplicate branch in
		/// OnTextureReady.
		/// </summary>
		public void AsyncAcquire(PlayerData playerData, UniformInfo uniformInfo, FacialHairInfo facialHairInfo, Action<UniformTextRenderer.UniformTextTexture> callback) {
			var key = new UniformTextRenderer.Key(playerData.Id, uniformInfo.TextInfo.Id);
			RefCounted<UniformTextTexture> texture;
			if(!_textures.TryGetValue(key, out texture)) {
				_pendingRequests.Add(new AndroidUniformTextTextureRequest() {
					PlayerData = playerData,
					UniformInfo = uniformInfo,
					FacialInfo = facialHairInfo,
					Callback = callback,
				});
				if (_pendingRequests.Count == 1) { PrepareTextRender(playerData, uniformInfo.TextInfo, facialHairInfo); }
			} else {
				texture.Acquire();
				callback(texture.Object);
			}
		}

		public bool HasUniformTextTexture(PlayerData playerData, UniformInfo uniformInfo) {
			var key = new UniformTextRenderer.Key(playerData.Id, uniformInfo.TextInfo.Id);
			RefCounted<UniformTextTexture> texture;
			return _textures.TryGetValue(key, out texture);
		}

		/// <summary>
		/// A cache miss renders immediately and stores the result in a new reference-counted entry;
		/// a hit adds a reference.
		/// </summary>
		public UniformTextTexture Acquire(PlayerData playerData, UniformInfo uniformInfo, FacialHairInfo facialHairInfo) {
			var key = new UniformTextRenderer.Key(playerData.Id, uniformInfo.TextInfo.Id);
			RefCounted<UniformTextTexture> texture;
			if(!_textures.TryGetValue(key, out texture)) {
				var texture2D = Render(playerData, uniformInfo.TextInfo, facialHairInfo);
				var uniformTextTexture = new UniformTextRenderer.UniformTextTexture(key, texture2D);
				texture = new RefCounted<UniformTextTexture>(uniformTextTexture);
				_textures.Add(key, texture);
			} else {
				texture.Acquire();
			}
			return texture.Object;
		}
		
		/// <summary>
		/// Stores a texture made elsewhere under the player's key. If the key is already cached,
		/// the stored entry is returned, the given texture is not kept and no reference is added.
		/// </summary>
		public UniformTextTexture SetPlayerUniformTextTexture(PlayerData playerData, UniformInfo uniformInfo, Texture2D texture)
		{
			var key = new UniformTextRenderer.Key(playerData.Id, uniformInfo.TextInfo.Id);
			RefCounted<UniformTextTexture> textureRefCounted;
			if (!_textures.TryGetValue(key, out textureRefCounted))
			{
				var uniformTextTexture = new UniformTextRenderer.UniformTextTexture(key, texture);
				textureRefCounted = new RefCounted<UniformTextTexture>(uniformTextTexture);
				_textures.Add(key, textureRefCounted);
			}
			
			return textureRefCounted.Object;
		}

		/// <summary>
		/// Textures not in the cache, or not the instance stored under their key, are ignored. At a
		/// count of zero the entry is removed and its Texture2D destroyed, so the texture must not
		/// be used after the last Release.
		/// </summary>
		public void Release(UniformTextTexture texture) {
			RefCounted<UniformTextTexture> t;
			if(!_textures.TryGetValue(texture.Key, out t))  { return; }
			if (t.Object != texture) { return; }
			
			t.Release();
			if (t.Count <= 0) {
				_textures.Remove(texture.Key);
				DestroyTexture2D(texture.Texture);
			}
		}

		void PrepareTextRender(PlayerData playerData, CYVERAUniformTextInfo uniformInfo, FacialHairInfo facialHairInfo) {
            _busy = true;
			
			AndroidUniformTextRenderer.Instance.TextureReadyCallback += OnTextureReady;

			Font font = null;
			string fontPath = GetFontPath(uniformInfo.Font);
			ResourceStreamer.Instance.TryGetAsset<Font>(fontPath, out font);

			_name.Apply(uniformInfo.NameLabel, font, playerData.LastName);
			_backNumber.Apply(uniformInfo.BackNumberLabel, font, playerData.Number.ToString());

			UpdateFacialHair(facialHairInfo);

			_panel.Refresh();

			_camera.enabled = true;
		}

		public Texture2D Render(PlayerData playerData, CYVERAUniformTextInfo uniformInfo, FacialHairInfo facialHairInfo) {

			Font font = null;
			string fontPath = GetFontPath(uniformInfo.Font);
			ResourceStreamer.Instance.TryGetAsset<Font>(fontPath, out font);

			_name.Apply(uniformInfo.NameLabel, font, playerData.LastName);
			_backNumber.Apply(uniformInfo.BackNumberLabel, font, playerData.Number.ToString());

			UpdateFacialHair(facialHairInfo);

			// The camera target becomes the active render texture so that ReadPixels in
			// GrabRenderTarget reads from it; the previous one is restored afterwards.
			var oldRenderTexture = RenderTexture.active;
			RenderTexture.active = _camera.targetTexture;
			_camera.enabled = true;

			_panel.Refresh();

			_camera.Render();
			var texture = GrabRenderTarget();

			RenderTexture.active = oldRenderTexture;
			_camera.enabled = false;

			return texture;
		}

		void UpdateFacialHair(FacialHairInfo facialHairInfo) {
		}

		Texture2D GrabRenderTarget() {
			Texture2D texture = CreateTexture2D();
			texture.wrapMode = TextureWrapMode.Repeat;
			texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
			// makeNoLongerReadable drops the CPU copy, so the returned texture's pixels cannot be
			// read back from script.
			texture.Apply(updateMipmaps:false, makeNoLongerReadable:true);
			return texture;
		}

		protected override void DoDestroy () {
			base.DoDestroy ();
			_name.Dispose();
			_backNumber.Dispose();
		}


		/// <summary>
		/// The enum name is appended to the fonts folder. The font is found only if a loaded bundle
		/// supplied an asset under exactly that path.
		/// </summary>
		static string GetFontPath(eUniformFont font) {
			return "Assets/UI/Fonts/Uniforms/" + font;
		}

		Texture2D CreateTexture2D() {
			return new Texture2D(_camera.targetTexture.width, _camera.targetTexture.height, TextureFormat.ARGB32, false);
		}

		void DestroyTexture2D(Texture2D texture) {
			// Object.Destroy defers destruction until after the current update loop.
			UnityEngine.Object.Destroy(texture);
		}
		#endregion Private functions

    }
}
