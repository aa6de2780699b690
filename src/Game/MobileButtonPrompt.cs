/*
 * Mobile button prompt that sets a UIButton's normal, hover and pressed sprite names from the
 * prompt's position in its row. SetSprite hides the sprite and label right away, and a coroutine
 * finishes the job one frame later. The coroutine finds any missing sprite, button or label
 * components among the children, turns the sprite and label back on, and applies the sprite names
 * for the position. SetUsable recolours the same sprite and label, so it needs them assigned,
 * either in the inspector or by an earlier coroutine run.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
	public class MobileButtonPrompt : ButtonPrompt
	{

		[SerializeField]
		private UIButton _uiButton;
		public UIButton Button
		{
			set { _uiButton = value; }
			get { return _uiButton; } 
		}

		// sprite to use when pos is Left
		[SerializeField]
		private string _uiSpriteLeft;
		public string SpriteLeft
		{
			set { _uiSpriteLeft = value; }
			get { return _uiSpriteLeft; }
		}

		[SerializeField]
		private string _uiSpriteLeftPressed;
		public string SpriteLeftPressed
		{	
			set { _uiSpriteLeftPressed = value; }			
			get { return _uiSpriteLeftPressed; }
		}

		[SerializeField]
		private string _uiSpriteCenter;
		public string SpriteCenter
		{
			set { _uiSpriteCenter = value; }
			get { return _uiSpriteCenter; }
		}


		[SerializeField]
		private string _uiSpriteCenterPressed;
		public string SpriteCenterPressed
		{
			set { _uiSpriteCenterPressed = value; }
			get { return _uiSpriteCenterPressed; }
		}


		[SerializeField]
		private string _uiSpriteCenterAlone;
		public string SpriteCenterAlone
		{
			set { _uiSpriteCenterAlone = value; }
			get { return _uiSpriteCenterAlone; }
		}
		
	
		[SerializeField]
		private string _uiSpriteCenterAlonePressed;
		public string SpriteCenterAlonePressed
		{
			set { _uiSpriteCenterAlonePressed = value; }
			get { return _uiSpriteCenterAlonePressed; }
		}
		

		/// <summary>
		/// Hiding the sprite and label first keeps stale sprites from showing during the one-frame
		/// wait in the coroutine.
		/// </summary>
		public override void SetSprite(Position pos)
		{
			if (this._uiSprite != null)
			{
				this._uiSprite.enabled = false;
			}
			if (this._uiLabel != null)
			{
				this._uiLabel.enabled = false;
			}
			StartCoroutine(SetSpriteCoroutine(pos));
		}


		private IEnumerator SetSpriteCoroutine(Position pos)
		{
			// Waits one frame before looking up children and assigning sprites.
			yield return null;
			if (this._uiSprite == null)
			{
				// Falls back to a child named "icon"; FindChild returns null if it is absent, and
				// .gameObject then throws.
				this._uiSprite = this.gameObject.transform.FindChild("icon").gameObject.GetComponent<UISprite>();
			}

			if (this._uiButton == null)
			{
				this._uiButton = this.GetComponentInChildren<UIButton>();
			}

			if (this._uiLabel == null)
			{
				this._uiLabel = this.GetComponentInChildren<UILabel>();
			}

			this._uiSprite.enabled = true;
			this._uiLabel.enabled = true;

			// In every case, hover and pressed share the pressed sprite name.
			switch (pos)
			{
				case Position.Left:
					{
						this._uiSprite.spriteName = this._uiSpriteLeft;
						this._uiButton.normalSprite = this._uiSpriteLeft;
						this._uiButton.hoverSprite = this._uiSpriteLeftPressed;
						this._uiButton.pressedSprite = this._uiSpriteLeftPressed;
						break;
					}
				case Position.Center:
					{
						this._uiSprite.spriteName = this._uiSpriteCenter;
						this._uiButton.normalSprite = this._uiSpriteCenter;
						this._uiButton.hoverSprite = this._uiSpriteCenterPressed;
						this._uiButton.pressedSprite = this._uiSpriteCenterPressed;
						break;
					}
				case Position.Right:
					{
						// Right reuses the Left sprites and turns the whole prompt 180° about Y to
						// mirror them. The label gets another local 180°, so its total turn is
						// 360° and its text reads normally.
						this._uiSprite.spriteName = this._uiSpriteLeft;
						this._uiButton.normalSprite = this._uiSpriteLeft;
						this._uiButton.hoverSprite = this._uiSpriteLeftPressed;
						this._uiButton.pressedSprite = this._uiSpriteLeftPressed;

						this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
						if (this._uiLabel == null)
						{
							this._uiLabel = this.GetComponentInChildren<UILabel>();
						}
						
								this._uiLabel.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
						break;
					}
				case Position.CenterAlone:
					{
						this._uiSprite.spriteName = this._uiSpriteCenterAlone;
						this._uiButton.normalSprite = this._uiSpriteCenterAlone;
						this._uiButton.hoverSprite = this._uiSpriteCenterAlonePressed;
						this._uiButton.pressedSprite = this._uiSpriteCenterAlonePressed;
						break;
					}
			}
		}

		/// <summary>
		/// Usable prompts get a white sprite and a light gray label. Unusable ones take the
		/// inactive colours defined on ButtonPrompt.
		/// </summary>
		public override void SetUsable(bool usable)
		{
			if (usable)
            {
                this._uiSprite.color = Color.white;
				this._uiLabel.color = new Color(225f / 255f, 225f / 255f, 225f / 255f, 1f);

			}
			else
			{
				this._uiSprite.color = _inactiveSpriteColor;
				this._uiLabel.color = _inactiveTextColor;
			}
		}
	}
}
