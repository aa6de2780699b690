/*
 * Builds a row of controller button prompts inside a container, sizes a backing sprite to fit them
 * and spaces them evenly across it. Set receives the prompt list and calls Add once per entry, so
 * Set has to run before Add because it creates the tracking list. Every Add lays out all of the
 * prompts placed so far again. OnEnable and Clear destroy the container's children, and
 * SetPromptUsable reaches prompts through those same children. Clear nulls the tracking list,
 * which turns SetPromptUsable into a no-op until Set runs again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class OptionsHeader : MonoBehaviour 
	{
		[SerializeField] private ButtonPrompt _buttonPromptPrefab= null;
		[SerializeField] private UIWidget _promptsContainer= null;
		[SerializeField] private GameObject _headerBacking= null;

		/// <summary>
		/// Horizontal gap, in the widget's local units, placed between neighbouring prompts and
		/// added to the backing width once per gap.
		/// </summary>
		[SerializeField] private float _deltaBetweenButtonPrompts;

		/// <summary>
		/// GameObjects created by Add, in insertion order, which is also their left-to-right layout
		/// order; null after Clear.
		/// </summary>
		private List<GameObject> _activePrompts= null;

		public float DeltaBetweenButtonPrompts
		{
			get { return _deltaBetweenButtonPrompts; }
			set { _deltaBetweenButtonPrompts= value; }
		}

		//-------------------------------------------------------------------------
		protected virtual void OnEnable()
		{
			// The header starts each enable with an empty tracking list and no leftover prompt
			// objects under the container.
			_activePrompts= new List<GameObject>();
			
			_activePrompts.Clear();

			DestroyPrompts();
		}

		//-------------------------------------------------------------------------
		protected virtual void OnDestroy()
		{
			Clear();
		}

		//-------------------------------------------------------------------------
		private void DestroyPrompts()
		{
			// Destroy is deferred to the end of the frame, so childCount stays the same during the
			// loop and every child is reached.
			for(int i= 0; i < _promptsContainer.transform.childCount; ++i)
			{
				Destroy(_promptsContainer.transform.GetChild(i).gameObject);
			}
		}

        //-------------------------------------------------------------------------
        public void SetPromptUsable(PromptType type, bool usable)
        {
            // Finds the prompt by scanning the container's children and their ButtonPrompt
            // components, and updates only the first child whose Type matches.
            if (_activePrompts != null)
            {
                for (int i = 0; i < _promptsContainer.transform.childCount; ++i)
                {
                    ButtonPrompt prompt = _promptsContainer.transform.GetChild(i).gameObject.GetComponent<ButtonPrompt>();
                    if (prompt != null && prompt.Type == type)
                    {
                        prompt.SetUsable(usable);
                        break;
                    }
                }
            }
        }

		//-------------------------------------------------------------------------
		public void Set(List<ButtonPrompt> buttonPrompts)
		{
			// Starts a fresh tracking list so the layout in Add measures only the prompts from
			// this call.
			_activePrompts= new List<GameObject>();

			for(int i= 0; i < buttonPrompts.Count; ++i)
			{
				// Chooses the end-cap sprite by index: one prompt uses CenterAlone; with three
				// prompts the order is Left, Center, Right; with two it is Left, Right.
				if(buttonPrompts.Count == 1)
				{
					Add(buttonPrompts[i].Type, buttonPrompts[i].Label, DeltaBetweenButtonPrompts, ButtonPrompt.Position.CenterAlone);
				}
				else
				{
					if(i==0)
					{
						Add(buttonPrompts[i].Type, buttonPrompts[i].Label, DeltaBetweenButtonPrompts, ButtonPrompt.Position.Left);
					}
					else if(i == buttonPrompts.Count-1)
					{
						Add(buttonPrompts[i].Type, buttonPrompts[i].Label, DeltaBetweenButtonPrompts, ButtonPrompt.Position.Right);
					}
					else
					{
						Add(buttonPrompts[i].Type, buttonPrompts[i].Label, DeltaBetweenButtonPrompts, ButtonPrompt.Position.Center);	
					}
				}
			}
		}

		//-------------------------------------------------------------------------
		public void Clear()
		{
			// Destroys the prompt objects first, then drops the list, so SetPromptUsable does
			// nothing until Set is called again.
			DestroyPrompts();
			if (_activePrompts != null)
			{
				_activePrompts.Clear();
			}
			_activePrompts= null;
		}

		//-------------------------------------------------------------------------
		private void Add(PromptType promptType, string promptString, float deltaBetweenButtonsValue, ButtonPrompt.Position pos)
		{
			// NGUITools.AddChild instantiates the prefab as a child of the container, so
			// DestroyPrompts and SetPromptUsable can find it.
			GameObject go= NGUITools.AddChild(_promptsContainer.gameObject, _buttonPromptPrefab.gameObject);
			var buttonPrompt= go.GetComponent<ButtonPrompt>();
			buttonPrompt.SetSprite(pos);
			buttonPrompt.gameObject.SetActive(true);

			// The "PromptButton" child holds the component that replays a generic input when the
			// prompt is pressed, and its first slot is set from the prompt type; types not listed
			// in the switch leave that slot unchanged.
			var faker= buttonPrompt.transform.FindChild("PromptButton").gameObject;
			var faker2= faker.GetComponent<SetInFocusAndActivate>();

			if(faker2 != null)
			{
				switch(promptType)
				{
				case PromptType.eA_Button:
				case PromptType.eStart_Button:
					faker2.InputsToFake[0]= UIFocusController.GenericInputs.InputsCountStart;
					break;
				case PromptType.eB_Button:
					faker2.InputsToFake[0]= UIFocusController.GenericInputs.Back;
					break;
				case PromptType.eX_Button:
					faker2.InputsToFake[0]= UIFocusController.GenericInputs.Action1;
					break;
				case PromptType.eY_Button:
					faker2.InputsToFake[0]= UIFocusController.GenericInputs.Action2;
					break;
				case PromptType.eLB_Button:
					faker2.InputsToFake[0]= UIFocusController.GenericInputs.LeftBumper;
					break;
				case PromptType.eLR_Button:
					faker2.InputsToFake[0]= UIFocusController.GenericInputs.RightBumper;
					break;
				}
			}

			if(buttonPrompt.TextField != null)
			{
				buttonPrompt.TextField.text= promptString;
			}
			(faker.GetComponent<Collider>() as BoxCollider).size= new UnityEngine.Vector3(buttonPrompt.Width,buttonPrompt.Height,1.0f);
			
			_activePrompts.Add(go);
			
			// Sums the measured widths of all the prompts placed so far, including the new one.
			float totalPromptWidth= 0;
			foreach(GameObject g in _activePrompts)
			{
				totalPromptWidth+= NGUIMath.CalculateRelativeWidgetBounds(g.transform).size.x;
			}
			
			// Backing width is the total width plus one gap per pair, e.g. widths 100 and 120 with
			// a gap of 10 give 230.
			_headerBacking.GetComponent<UISprite>().width= (int)(totalPromptWidth + ((_activePrompts.Count-1)*DeltaBetweenButtonPrompts));
			// Starts at the backing's left edge plus half the width of the prompt just added,
			// which is used as the offset for the first prompt's centre.
			float firstPromptPos= _headerBacking.GetComponent<UISprite>().CalculateBounds().center.x - _headerBacking.GetComponent<UISprite>().width/2f + buttonPrompt.Width/2f;
			
			// Places the prompts left to right, moving each next one along by the previous
			// prompt's measured width plus the gap.
			foreach(GameObject g in _activePrompts)
			{
				g.gameObject.transform.localPosition= new Vector3(firstPromptPos,0,0);
				firstPromptPos+= NGUIMath.CalculateRelativeWidgetBounds(g.transform).size.x + DeltaBetweenButtonPrompts;
			}
		}	}
}
