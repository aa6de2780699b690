/*
 * Builds one renderer per data item under a container and places them in numbered slots. Slots
 * _firstSlot through _lastSlot form the navigable window, and one extra slot on each side stays
 * active so focus can reach it. SetData tears down the old state through Invalidate, creates the
 * renderers with one ScrollListData entry each, hooks their focus and press events, then lays them
 * out. Focusing an item outside the window shifts the layout by one slot, and every event goes out
 * through OnScrollListEvent with the item's Id. The CenterOn methods move the parent UIPanel
 * instead of the renderers.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;
using System;

namespace Game
{
	public class UIScrollList<T>
	{
		/// <summary>
		/// Every event raised here carries the Id of the item involved, which is its index in Data.
		/// </summary>
		public delegate void ScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<T> scrollList, Device device, System.Object obj);
		public event ScrollListEvent OnScrollListEvent;

		/// <summary>
		/// These are the bounds of the navigable window. _firstSlot is 0 unless a subclass sets it,
		/// and _lastSlot is navigableSlots - 1, so 3 navigable slots give slots 0 to 2.
		/// </summary>
		protected int 				_firstSlot;
		protected int 				_lastSlot;
		protected int 				_currentSlot;

		protected Vector3 			_distanceBetweenRenderers;
		protected GameObject 		_container;
		protected GameObject 		_centeredObject;

		protected int 				_navigableSlots;

		protected bool 				_isHorizontalPopup;

		protected GameObject 		_prefabRenderer;

		protected SpringPanel 		_springPanel;
		public SpringPanel.OnFinished onFinished;

		/// <summary>
		/// Keyed by renderer GameObject because the focus and press handlers receive only the
		/// GameObject, and this is how they find the item's Id and slot.
		/// </summary>
		private Dictionary<GameObject,ScrollListData> ListInfos { get; set; }
		public int		CurrentSlot{ get { return _currentSlot; } set { _currentSlot = value; } }
		public GameObject Container { get { return _container; } }
		public GameObject			CenteredObject { get { return _centeredObject; } }
		public List<T>				Data { get; protected set; }
		public List<UIRenderer<T>>	Renderers { get; protected set; }
		public float				ScrollingDuration { get; set; }

		public UIScrollList(GameObject container, GameObject renderer, int navigableSlots, Vector3 deltaBetweenRenderers, bool isHorizontalPopup = false)
		{
			this._container = container;
			this._navigableSlots = navigableSlots;
			this._prefabRenderer = renderer;
			this._distanceBetweenRenderers = deltaBetweenRenderers;
			this._isHorizontalPopup = isHorizontalPopup;
			_lastSlot = navigableSlots - 1;
			ScrollingDuration = 0;
		}

		/// <summary>
		/// Listeners are removed before each destroy because RemoveItemRendererListener reads
		/// Renderers[i]. The current Data list is emptied in place, so a list passed to SetData
		/// earlier loses its items unless ReleaseData detached it first.
		/// </summary>
		protected virtual void Invalidate()
		{
			if(ListInfos != null)
			{
				ListInfos.Clear();
				ListInfos = null;
			}
			
			if(Data != null)
			{
				Data.Clear();
				Data = null;
			}
			
			if(Renderers != null)
			{
				for(int i = 0; i < Renderers.Count; ++i)
				{
					RemoveItemRendererListener(i);
					GameObject.Destroy(Renderers[i].gameObject);
				}
				
				Renderers.Clear();
				Renderers = null;
			}
		}

		public virtual void SetData(List<T> data)
		{
			// Without this, passing the list already held would have Invalidate empty it before it
			// is reassigned.
			if(data == Data)
			{
				Data = null;
			}
			Invalidate();
			
			ListInfos = new Dictionary<GameObject, ScrollListData>();
			Data = data;
			SetVisual();
		}

		protected virtual void SetVisual()
		{
			Renderers = new List<UIRenderer<T>>();
			
			for(int i = 0; i < Data.Count; ++i)
			{
				CreateItemRenderer(i, Data[i]);
				AddItemRendererListener(i);
			}
			
			SetScrollListLayout(_firstSlot);
		}
		
		protected void CreateItemRenderer(int rendererId, T data)
		{
			GameObject rendererGO   		= NGUITools.AddChild(_container, _prefabRenderer);
			UIRenderer<T>	renderer		= rendererGO.GetComponent<UIRenderer<T>>();
			renderer.SetData(data);
			Renderers.Add(renderer);

			ListInfos[renderer.gameObject] = new ScrollListData{Id = rendererId, SlotId = rendererId};
		}

		public void DestroyRendererGameObjects()
		{
			foreach( Transform child in _container.transform)
			{
				GameObject.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Chooses renderer 0's slot so the item is visible. With 10 renderers and 3 navigable
		/// slots, item 2 gives -2 and lands on slot 0. Item 8 would leave slot 2 empty, so the
		/// start becomes 3 - 10 = -7 and item 9 fills slot 2. A list no longer than the window
		/// always starts at 0.
		/// </summary>
		public void SetSelectedIndex(int itemId)
		{
			int startSlotId;
			
			if(_navigableSlots >= Renderers.Count)
			{
				startSlotId = 0;
			}
			else if(itemId + _navigableSlots > Renderers.Count)
			{
				startSlotId = _navigableSlots - Renderers.Count;
			}
			else
			{
				startSlotId = -itemId;
			}
			
			SetScrollListLayout(startSlotId);
		}
		
		public virtual void SetScrollListLayout(int startSlotId)
		{
			if(!_isHorizontalPopup)
			{
				for(int i = 0; i < Renderers.Count; ++i)
				{
					int slotId = i + startSlotId;
					Vector3 pos = _distanceBetweenRenderers * slotId;
					
					Renderers[i].SetPosition(pos, ScrollingDuration);
					ListInfos[Renderers[i].gameObject].SlotId = slotId;
					// Slots one beyond each edge stay active so that neighbour can take focus and
					// trigger a scroll; anything further out is hidden.
					Renderers[i].gameObject.SetActive(slotId >= _firstSlot - 1 && slotId <= _lastSlot + 1);
				}
			}
			else
			{
				//Calculating offset to position
				float width = Renderers.Count * _prefabRenderer.GetComponent<UIWidget>().width + 
						((Renderers.Count-1) * _distanceBetweenRenderers.x);
				// Centres the row. A 600-wide container holding three 100-wide renderers with x =
				// 50 has a 400-wide row starting at 100, so renderer centres fall at x 150, 300
				// and 450.
				float leftPos = (_container.GetComponent<UIWidget>().width - width) / 2;
				
				//Starting position
				Vector3 pos = new Vector3( 	leftPos + _prefabRenderer.GetComponent<UIWidget>().width/2,
				                           _distanceBetweenRenderers.y,
				                           _distanceBetweenRenderers.z);
				
				for(int i = 0; i < Renderers.Count; ++i)
				{
					int slotId = i + startSlotId;
					Renderers[i].SetPosition(pos, ScrollingDuration);
					ListInfos[Renderers[i].gameObject].SlotId = slotId;
					Renderers[i].gameObject.SetActive(slotId >= _firstSlot - 1 && slotId <= _lastSlot + 1);
					
					pos += new Vector3(	_prefabRenderer.GetComponent<UIWidget>().width + _distanceBetweenRenderers.x,
					                   _distanceBetweenRenderers.y,
					                   _distanceBetweenRenderers.z);
				}
			}
		}
		
		protected void AddItemRendererListener(int itemId)
		{
			GameObject go = Renderers[itemId].gameObject;
			
			if(go != null)
			{
				UIEventDeviceListener.Get(go).onItemFocused += OnItemFocused;
				UIEventDeviceListener.Get(go).onItemUnfocused += OnItemUnfocused;
				UIEventDeviceListener.Get(go).onItemPressed += OnItemPressed;
			}
		}
		
		protected void RemoveItemRendererListener(int itemId)
		{
			GameObject go = Renderers[itemId].gameObject;
			
			if(go != null)
			{
				UIEventDeviceListener.Get(go).onItemFocused -= OnItemFocused;
				UIEventDeviceListener.Get(go).onItemPressed -= OnItemPressed;
				UIEventDeviceListener.Get(go).onItemUnfocused -= OnItemUnfocused;
			}
		}
		
		/// <summary>
		/// Shifts every renderer one slot later, but only while renderer 0 would stay at or before
		/// _firstSlot, so the list cannot scroll past its start.
		/// </summary>
		protected virtual void ScrollPrev(GameObject item, Device device)
		{
			int slotId = ListInfos[Renderers[0].gameObject].SlotId + 1;
			if (slotId <= _firstSlot)
			{
				SetScrollListLayout(slotId);
				DispatchEvent(eScrollListEvents.ScrollingPrev, device, ListInfos[item].Id);
			}
		}
		
		/// <summary>
		/// Shifts every renderer one slot earlier. The bound keeps the last renderer at or after
		/// _lastSlot, so with 3 slots and 5 renderers, renderer 0 stops at slot -2.
		/// </summary>
		protected virtual void ScrollNext(GameObject item, Device device)
		{
			int slotId = ListInfos[Renderers[0].gameObject].SlotId - 1;
			if (slotId >= _navigableSlots - Renderers.Count)
			{
				SetScrollListLayout(slotId);
				DispatchEvent(eScrollListEvents.ScrollingNext, device, ListInfos[item].Id);
			}
		}

		public virtual void ScrollContainer(Vector3 pos, float animationDuration)
		{
			if(animationDuration > 0)
			{
				TweenPosition.Begin(_container, animationDuration, pos).method = UITweener.Method.EaseInOut;
			}
			else
			{
				_container.transform.localPosition = pos;
			}
		}

		public virtual void SetInitialFocusId(int id)
		{
			_currentSlot = id;
		}

		//helper functions
		protected bool IsNavigableItem(GameObject item)
		{
			return !IsPrevItem(item) && !IsNextItem(item);
		}
		
		protected bool IsPrevItem(GameObject item)
		{
			return ListInfos[item].SlotId < _firstSlot;
		}
		
		protected bool IsNextItem(GameObject item)
		{
			return ListInfos[item].SlotId > _lastSlot;
		}

		protected void DispatchEvent(eScrollListEvents scrollListEvent, Device device, System.Object data)
		{
			if(OnScrollListEvent != null)
			{
				OnScrollListEvent(scrollListEvent, this, device, data);
			}
		}

		protected virtual void OnItemUnfocused(GameObject item, Device device)
		{
			DispatchEvent(eScrollListEvents.ItemUnfocused, device, ListInfos[item].Id);
		}

		/// <summary>
		/// ItemFocused goes out first. An item outside the window then scrolls the list by one
		/// slot. An item inside sends ScrollDown or ScrollUp by comparing its Id with the previous
		/// focus, so moving from Id 3 to 4 sends ScrollDown, and refocusing the same Id sends
		/// neither.
		/// </summary>
		protected virtual void OnItemFocused(GameObject item, Device device)
		{
			DispatchEvent(eScrollListEvents.ItemFocused, device, ListInfos[item].Id);

			if(IsPrevItem(item))
			{
				ScrollPrev(item, device);
			}
			else if(IsNextItem(item))
			{
				ScrollNext(item, device);
			}
			else
			{
				if(ListInfos[item].Id > _currentSlot)
				{
					DispatchEvent(eScrollListEvents.ScrollDown, device, ListInfos[item].Id);
				}
				else if(ListInfos[item].Id < _currentSlot)
				{
					DispatchEvent(eScrollListEvents.ScrollUp, device, ListInfos[item].Id);
				}

			}
			_currentSlot = ListInfos[item].Id;
		}

		protected virtual void OnItemReleased(GameObject item, Device device)
		{
			DispatchEvent(eScrollListEvents.ItemSelected, device, ListInfos[item].Id);
		}

		protected virtual void OnItemPressed(GameObject item, Device device)
		{
			DispatchEvent(eScrollListEvents.ItemSelected, device, ListInfos[item].Id);
		}

		public virtual void Reset()
		{
			Invalidate();
		}

		public virtual void ReleaseData()
		{
			// Detaches the list without clearing it, so a later Invalidate leaves its items
			// intact.
			Data = null;
		}

		/// <summary>
		/// Snaps the panel at once instead of springing it. The target's offset from the panel
		/// centre is taken in panel space with z zeroed and subtracted from the panel position.
		/// clipOffset keeps its x, and its y becomes the negated new y so clipping follows the
		/// move.
		/// </summary>
		public void ForceCenterOn(Transform target)
		{
			UIPanel panel = _container.transform.parent.GetComponent<UIPanel>();
			
			if (panel != null)
			{
				Vector3[] corners = panel.worldCorners;
				// Corners 0 and 2 are opposite, so their midpoint is the panel centre.
				Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
				
				if(target != null)
				{
					Transform panelTransform = panel.cachedTransform;
					_centeredObject = target.gameObject;
					Vector3 pos = panelTransform.InverseTransformPoint(target.position);
					Vector3 center = panelTransform.InverseTransformPoint(panelCenter);
					Vector3 offset = pos - center;
					offset.z = 0;
					var targetPanelPosition = panelTransform.localPosition - offset;
					panel.cachedGameObject.transform.localPosition = targetPanelPosition;
					panel.clipOffset = new Vector2(panel.clipOffset.x, -targetPanelPosition.y);
				}
			}
		}

		/// <summary>
		/// Uses the same offset as ForceCenterOn, but the panel eases there through SpringPanel at
		/// strength 20. A missing target or panel clears _centeredObject.
		/// </summary>
		void CenterOn(Transform target, Vector3 panelCenter, SpringPanel.OnFinished onFinished)
		{
			UIPanel panel = _container.transform.parent.GetComponent<UIPanel>();
			
			if (target != null && panel != null)
			{
				Transform panelTransform = panel.cachedTransform;
				_centeredObject = target.gameObject;
				Vector3 pos = panelTransform.InverseTransformPoint(target.position);
				Vector3 center = panelTransform.InverseTransformPoint(panelCenter);
				Vector3 offset = pos - center;
				offset.z = 0;
				
				if(onFinished != null)
				{
					_springPanel = SpringPanel.Begin(panel.cachedGameObject, panelTransform.localPosition - offset, 20);
					_springPanel.onFinished = onFinished;
				}
				else
				{
					_springPanel = SpringPanel.Begin(panel.cachedGameObject, panelTransform.localPosition - offset, 20);
				}
			}
			else
			{
				_centeredObject = null;
			}
		}
		
		/// <summary>
		/// A callback still pending from an earlier centering is run and cleared first, so it fires
		/// once before _springPanel is replaced.
		/// </summary>
		public void CenterOn(Transform target, SpringPanel.OnFinished onFinished)
		{

			if (_springPanel != null && _springPanel.onFinished != null)
			{
				_springPanel.onFinished();
				_springPanel.onFinished = null;
			}

			UIPanel panel = _container.transform.parent.GetComponent<UIPanel>();
			
			if (panel != null)
			{
				Vector3[] corners = panel.worldCorners;
				Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
				CenterOn(target, panelCenter, onFinished);
			}
		}
	}

	/// <summary>
	/// SlotId records where the latest layout put the item and may be negative or past _lastSlot.
	/// </summary>
	class ScrollListData
	{
		public int Id;
		public int SlotId;
	}
}
