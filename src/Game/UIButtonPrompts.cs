using UnityEngine;
using GameFramework;
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// Handles creating button prompts that are anchored to any side of the screen.
	/// </summary>

	public class UIButtonPrompts : MonoBehaviour
	{
		/// <summary>
		/// Flags are powers of 2 so that different platforms can have prompts that represent the correct power for those platforms
		/// </summary>
		[System.Flags]
		public enum PromptType
		{
			/// <summary>
			/// Each flag's bit position is also its index into _promptTextures, so Add converts a
			/// single flag back to an index with log2, for example eX_Button is 4 and log2(4) gives
			/// index 2. Combined flags would not map to a single texture.
			/// </summary>
			eA_Button = 1 << 0,
			eB_Button = 1 << 1,
			eX_Button = 1 << 2,
			eY_Button = 1 << 3,
			eLB_Button = 1 << 4,
			eRB_Button = 1 << 5,
			eStart_Button = 1 << 6,
			eLT_Button = 1 << 7,
			eRT_Button = 1 << 8,
			eLR_Button = 1 << 9, // trigger buttons

			eThumbstick = 1 << 10,
			eThumbstick_Left = 1 << 11,
			eThumbstick_Right = 1 << 12,
			eThumbstick_Up = 1 << 13,
			eThumbstick_Down = 1 << 14,
			eThumbstick_LeftRight = 1 << 15,
			eDPad = 1 << 16,
			eDPad_Left = 1 << 17,
			eDPad_Right = 1 << 18,
			eDPad_Up = 1 << 19,
			eDPad_Down = 1 << 20,
			eDPad_LeftRight = 1 << 21,
		}

		[System.Flags]
		public enum MobilePromptType
		{
			eRunning_Button = 1 << 0,
			eAdvanceAll_Button = 1 << 1,
			eReturnAll_Button = 1 << 2,
			eThrow_Button = 1 << 3,
			eSwitchFielders_Button = 1 << 4,	// Previously called "eSwitch_Player"
			eCutOff_Button = 1 << 5,
			eSwing_Button = 1 << 6,
			eBunt_Button = 1 << 7,
			eDPad = 1 << 8,
			ePause_Button = 1 << 9,
			eShow_Info = 1 << 10,
			eBaseRunners = 1 << 11,
			eSlowPitch_Button = 1 << 12,
			eDPad_Up = 1 << 13,
			eDPad_Down = 1 << 14,
			eDPad_Left = 1 << 15,
			eDPad_Right = 1 << 16,
			eDPad_LeftRight = 1 << 17,
			ePitcher_MoveArrows = 1 << 18,
			eFastPitch_Button =  1 << 19,
			eNormalPitch_Button = 1 << 20
		}

		/// <summary>
		/// Entries must stay in the same order as the PromptType bit positions, 22 names for bits 0
		/// through 21.
		/// </summary>
		private static readonly string[] _promptTextures =
		{
			"button_1",
			"button_2",
			"button_3",
			"button_4",
			"button_L1",
			"button_R1",
			"button_Start",
			"button_L2",
			"button_R2",
			"button_LR",
			
			"Thumbstick",	
			"Stick_Left",	
			"Stick_Right",	
			"Stick_Up",	
			"Stick_Down",	
			"Stick_LR",	
			"DPad",
			"DPad_Left",	
			"DPad_Right",	
			"DPad_Up",	
			"DPad_Down",	
			"DPad_LR",
		};
		
		/// <summary>
		/// Indexed by the PromptType bit position, so only bit positions 0 through 8 fall inside
		/// this table.
		/// </summary>
		private static readonly UIFocusController.GenericInputs[] _promptActions =
		{
			UIFocusController.GenericInputs.InputsCountStart,
			UIFocusController.GenericInputs.Back,
			UIFocusController.GenericInputs.Action1,
			UIFocusController.GenericInputs.Action2,
			UIFocusController.GenericInputs.LeftBumper,
			UIFocusController.GenericInputs.RightBumper,
			UIFocusController.GenericInputs.Start,
			UIFocusController.GenericInputs.InputsCountEnd,
			UIFocusController.GenericInputs.RightTrigger
		};

		
		/// <summary>
		/// Margin in pixels at each end of the background bar, added twice to the width and once to
		/// the first prompt's x.
		/// </summary>
		private static readonly float kCurrentSideLength = 30f;
		private static readonly float kYMenuOffset = 540f;
		private static readonly float kYPromptElementOffset = 11f;
		private const float kPaddingOverTextInPromtButton = 12f;

		[SerializeField] private PlatformDependentAtlas _promptAtlas;
		private List<GameObject> _activePrompts;
		private List<GameObject> _activePrompts2;
		private List<GameObject> _activeLeftPrompts2;
		private List<GameObject> _activeRightPrompts2;
		[SerializeField] private List<GameObject> _prompts;
		[SerializeField] private GameObject _primaryBackground;
		[SerializeField] private float _deltaBetweenButtonPrompts;
		[SerializeField] private Vector3 _leftPromptsInitialPosition2;
		[SerializeField] private Vector3 _rightPromptsInitialPosition2;

		public UIAtlas PromptAtlas { get { return (UIAtlas)_promptAtlas; } }


		#region Accessors
		public GameObject PrimaryBackground { get { return _primaryBackground; } }
		
		public float DeltaBetweenButtonPrompts
		{
			get { return _deltaBetweenButtonPrompts; }
			set { _deltaBetweenButtonPrompts = value; }
		}
		#endregion

		public Vector3 LeftPromptsInitialPosition2 { get { return _leftPromptsInitialPosition2; } }
		public Vector3 RightPromptsInitialPosition2 { get { return _rightPromptsInitialPosition2; } }

		#region MonoBehaviours	
		void Awake()
		{
			_activePrompts = new List<GameObject>();
			_activePrompts2 = new List<GameObject>();
			_activeLeftPrompts2 = new List<GameObject>();
			_activeRightPrompts2 = new List<GameObject>();
			//Setup Prompts, Prompts is a pool of premade prompts
			foreach (Transform child in transform)
			{
				if(PromptAtlas != null)
				{
					UISprite sprite = child.GetComponentInChildren<UISprite>();
					if (sprite != null)
					{
						sprite.atlas = PromptAtlas;
					}
				}

				child.gameObject.SetActive(false);
			}
			// Moves the parent, not this object, down by kYMenuOffset, while keeping this object's
			// own local x and z.
			transform.parent.transform.localPosition = new Vector3(transform.localPosition.x, -(kYMenuOffset), transform.localPosition.z);
		}	
		
		void OnDestroy()
		{
		}
		
		#endregion		
		
		//Add Button Prompt with certain prompt type
		public void Add(PromptType promptType, string promptString, bool makePixelPerfect)
		{
			Add(promptType, promptString, makePixelPerfect, DeltaBetweenButtonPrompts);
		}
		
		public void Add(PromptType promptType, string promptString)
		{
			Add (promptType, promptString, false, DeltaBetweenButtonPrompts);
		}
		
		
		public void Remove (int promptIndex)
		{
			_activePrompts[promptIndex].SetActive(false);
			_activePrompts.RemoveAt(promptIndex);
		}

		public int Count {
			get {
				return _activePrompts.Count;
			}
		}

		public void Add(PromptType promptType, string promptString, bool makePixelPerfect, float deltaBetweenButtonsValue)
		{
			// Nothing happens when the pool is exhausted. The first pool entry that is not already
			// active is taken.
			if(_activePrompts.Count < _prompts.Count)
			{
				//get next prompt in pool that doesn't have anything on it
				GameObject nextUnusedPrompt = _prompts.Find(p => !_activePrompts.Contains(p));
				nextUnusedPrompt.SetActive(true);
				//Set Prompt Texture
				UISprite sprite = nextUnusedPrompt.GetComponentInChildren<UISprite>();
				if (sprite != null)
				{
					// The log2 of the flag value gives the bit index, for example eY_Button is 8
					// and log2(8) gives texture index 3.
					sprite.spriteName = _promptTextures[(int)System.Math.Log((int)promptType, 2)];
					if(makePixelPerfect)
					{
						sprite.MakePixelPerfect();
					}
					else if (!makePixelPerfect && (PromptAtlas.name.Contains("Windows") || PromptAtlas.name.Contains("MacOSX")))
					{
						// A height of 36 marks a sprite that has already been resized, so a reused
						// prompt is not resized or shifted twice.
						if (sprite.height != 36)
						{
							sprite.height = 36;
							sprite.width = 36;
							//If the sprite itself is larger than a certain size then we need to expand the sprite some
							if (PromptAtlas.GetSprite(sprite.spriteName).width > 100)
							{
								sprite.width = 54;
							}
							//If it's even larger, then make it even larger
							if (PromptAtlas.GetSprite(sprite.spriteName).width > 150)
							{
								sprite.width = 72;
							}
							//Lower the sprite by a 1/4 of its height
							sprite.cachedTransform.localPosition = sprite.cachedTransform.localPosition.WithY(sprite.cachedTransform.localPosition.y + (sprite.height / 4.0f));
						}
					}
				}
				SetInFocusAndActivate actionComponent = nextUnusedPrompt.GetComponentInChildren<SetInFocusAndActivate>();
				Debug.Log(promptType + " with index " + (int)promptType);
				int actionIndex = (int)System.Math.Log((int)promptType, 2);
				if (actionComponent != null && actionIndex < _promptActions.Length)
				{
					// Uses the flag's bit position as the index, for example eA_Button is 1 and
					// maps to InputsCountStart, matching the switch below.
					actionComponent.InputsToFake[0] = _promptActions[actionIndex];
				}
				//set prompt text
				UILabel label = nextUnusedPrompt.GetComponentInChildren<UILabel>();
				if (label != null)
				{
					label.text = promptString;
				}
				
				_activePrompts.Add (nextUnusedPrompt);
				GameObject promptButton = nextUnusedPrompt.transform.FindChild("PromptButton").gameObject;
				promptButton.SetActive(true);
				// Only the four face buttons override the input on the PromptButton child. Other
				// prompt types keep whatever input was set there before.
				switch(promptType)
				{
					case(PromptType.eA_Button):
					case (PromptType.eStart_Button):
						promptButton.GetComponent<SetInFocusAndActivate>().InputsToFake[0] = UIFocusController.GenericInputs.InputsCountStart;
					break;
					
					case (PromptType.eB_Button):
						promptButton.GetComponent<SetInFocusAndActivate>().InputsToFake[0] = UIFocusController.GenericInputs.Back;
					break;

					case (PromptType.eX_Button):
						promptButton.GetComponent<SetInFocusAndActivate>().InputsToFake[0] = UIFocusController.GenericInputs.Action1;
					break;

					case (PromptType.eY_Button):
						promptButton.GetComponent<SetInFocusAndActivate>().InputsToFake[0] = UIFocusController.GenericInputs.Action2;
					break;
				}
				
				// Background width is the 2 margins plus every active prompt's width plus one gap
				// between each pair, for example 2 prompts of 100 with a gap of 10 gives 60 + 200
				// + 10 = 270.
				float calculatedWidth = 2*kCurrentSideLength;
				foreach(GameObject prompt in _activePrompts)
				{
					calculatedWidth += NGUIMath.CalculateRelativeWidgetBounds(prompt.transform).size.x;
				}
				_primaryBackground.GetComponent<UISprite>().width = (int)(calculatedWidth + ((_activePrompts.Count-1) * DeltaBetweenButtonPrompts));
				
				// Starts at the bar's left edge plus the margin, then lays prompts out left to
				// right with the same gap that was used when sizing the bar.
				float curPos = kCurrentSideLength + _primaryBackground.GetComponent<UISprite>().CalculateBounds().center.x - _primaryBackground.GetComponent<UISprite>().width/2f;
				foreach(GameObject prompt in _activePrompts)
				{
					prompt.gameObject.transform.localPosition = new Vector3(curPos, kYPromptElementOffset, 0);
					
					var width = NGUIMath.CalculateRelativeWidgetBounds(prompt.transform).size.x;					
					curPos += (width + DeltaBetweenButtonPrompts);
				}
			}
		}

		public void Add2 (PromptType promptType, string promptString, bool makePixelPerfect)
		{
			Add2(promptType, promptString, makePixelPerfect, DeltaBetweenButtonPrompts);
		}
		
		public void Add2 (PromptType promptType, string promptString)
		{
			Add2(promptType, promptString, false, DeltaBetweenButtonPrompts);
		}
		
		/// <summary>
		/// Add2 uses pool slots 4 and up and leaves the background bar unsized and the prompts
		/// unpositioned. Here the flag's bit position is used as the texture index.
		/// </summary>
		public void Add2(PromptType promptType, string promptString, bool makePixelPerfect, float deltaBetweenButtonsValue)
		{
			// We offset the counter by 4 because the first 4 prompts in the pool are used for the primary prompts (Back, Start, etc).
			if((_activePrompts2.Count + 4) < _prompts.Count)
			{
				//get next prompt in pool that doesn't have anything on it
				GameObject nextUnusedPrompt = _prompts[_activePrompts2.Count + 4];
				nextUnusedPrompt.SetActive(true);
				//Set Prompt Texture
				UISprite sprite = nextUnusedPrompt.GetComponentInChildren<UISprite>();
				sprite.atlas = PromptAtlas;
				if (sprite != null)
				{
					sprite.spriteName = _promptTextures[(int)System.Math.Log((int)promptType, 2)];
					if(makePixelPerfect)
					{
						sprite.MakePixelPerfect();
					}
					else if (!makePixelPerfect && (PromptAtlas.name.Contains("Windows") || PromptAtlas.name.Contains("MacOSX")))
					{
						if (sprite.height != 36)
						{
							sprite.height = 36;
							sprite.width = 36;
							//If the sprite itself is larger than a certain size then we need to expand the sprite some
							if (PromptAtlas.GetSprite(sprite.spriteName).width > 100)
							{
								sprite.width = 54;
							}
							//If it's even larger, then make it even larger
							if (PromptAtlas.GetSprite(sprite.spriteName).width > 150)
							{
								sprite.width = 72;
							}
							//Lower the sprite by a 1/4 of its height
							sprite.cachedTransform.localPosition = sprite.cachedTransform.localPosition.WithY(sprite.cachedTransform.localPosition.y + (sprite.height / 4.0f));
						}
					}
				}
				//set prompt text
				UILabel label = nextUnusedPrompt.GetComponentInChildren<UILabel>();
				if (label != null)
				{
					label.text = promptString;
				}
				
				_activePrompts2.Add (nextUnusedPrompt);
			}
		}
		
		public void RemoveAllPrompts()
		{
			foreach(GameObject prompt in _activePrompts)
			{
				prompt.SetActive(false);
			}
			_activePrompts.Clear();
		}
		
		/// <summary>
		/// Reverses the 36-pixel resize and downward shift made in Add2, returning sprites to 18
		/// pixels so the pool can be reused.
		/// </summary>
		public void RemoveAllPrompts2()
		{
			foreach(GameObject prompt in _activePrompts2)
			{
				UISprite sprite = prompt.GetComponentInChildren<UISprite>();
				if (sprite != null && sprite.height != 18)
				{
					sprite.cachedTransform.localPosition = sprite.cachedTransform.localPosition.WithY(sprite.cachedTransform.localPosition.y - (sprite.height / 4.0f));
					sprite.height = 18;
					sprite.width = 18;
				}
				prompt.SetActive(false);
			}
			_activePrompts2.Clear();
			_activeLeftPrompts2.Clear();
			_activeRightPrompts2.Clear();
		}
		
		
		/// <summary>
		/// After this call, any further Add, Count or Remove fails because the lists are null.
		/// </summary>
		public void Destroy()
		{
			RemoveAllPrompts();
			_activePrompts = null;
			_prompts.Clear();
			_prompts = null;
		}
	}
}
