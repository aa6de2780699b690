using UnityEngine;

namespace Game
{
	/// <summary>
	/// Points a HUD arrow at a player who is off screen, placed on an inner rectangle of the
	/// screen.
	/// </summary>
	public class UIObjectTracker : MonoBehaviour 
	{
		public	float 				AngleOffset = 90.0f;
		private Vector2				_spriteHalfSize = Vector2.zero;
		
		private UICamera			_uiCamera;
		private Camera	 			_gameCamera;
		private UISprite 			_sprite;
	
		private Rect				_innerRectangle;
		private	bool				_usingBottomRightCorner;
		public	bool				ShouldDisplay = true;
		
		private Player				_trackedObject;

		/// <summary>
		/// Negative means no hide countdown; a positive value counts down before hiding the arrow.
		/// </summary>
		private float				_currentTimerToHideObjectTracker = -1.0f;
		private const float			_totalTimeToHideObjectTracker = 0.5f;

		public	UIConstants			UIConstants { get { return _uiConstants; } }
		[SerializeField]
		private UIConstants			_uiConstants;

		private	Bounds				_trackedObjectBounds;
		private	Vector3				_trackedObjectBoundsOffset;

		public	Player	TrackedObject
		{
			get	 { return _trackedObject; }
			// Setting a player cancels any pending hide; the bounds offset lets the box follow the
			// player's position each frame.
			set
			{
				_currentTimerToHideObjectTracker = -1.0f;

				_trackedObject = value;
				if(_trackedObject == null)
				{
					_sprite.enabled = false;
				}
				else
				{
					_trackedObjectBounds = Utilities.GetRenderBounds( _trackedObject.GetTransform() );
					_trackedObjectBoundsOffset = _trackedObjectBounds.center - TrackedObject.GetPosition();
				}
			} 
		}

		private void Awake()
		{
			_sprite = GetComponent<UISprite>();
			
			// Half size in UI units including the scale; not read again in this class.
			_spriteHalfSize.x = (float)(_sprite.width * _sprite.cachedTransform.localScale.x * 0.5f);
			_spriteHalfSize.y = (float)(_sprite.height * _sprite.cachedTransform.localScale.y * 0.5f);	
			
			_innerRectangle = new Rect();
		}

		private void Start()
		{
			_uiCamera = UICamera.FindCameraForLayer( _sprite.cachedGameObject.layer );
			_gameCamera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
			
			ShouldDisplay = true;
		}

		/**
		 * @brief		Update the position of the object in GUI space
		 * @details		Position is not the exact position of the tracked player, but instead the point
						where the line towards it crosses the inner screen rectangle. 
		 */
		public void Update()
		{
			if(!ShouldDisplay)
			{
				_sprite.enabled = false;
				return;
			}
			
			// The inner rectangle is symmetric: with width 1000 and multiplier 0.9, x runs from
			// 100 to 900.
			_innerRectangle.xMax = _gameCamera.pixelWidth * UIConstants.HudConstants.XOffsetMultiplier;
			_innerRectangle.xMin = _gameCamera.pixelWidth - _innerRectangle.xMax;
			_innerRectangle.yMax = _gameCamera.pixelHeight * UIConstants.HudConstants.YOffsetMultiplier;
			_innerRectangle.yMin = _gameCamera.pixelHeight - _innerRectangle.yMax;

			if(_trackedObject != null)
			{
				_trackedObjectBounds.center = _trackedObject.GetPosition() + _trackedObjectBoundsOffset;

				Plane[] planes = GeometryUtility.CalculateFrustumPlanes(_gameCamera);
				bool playerIsHidden = !GeometryUtility.TestPlanesAABB(planes, _trackedObjectBounds);
				
				// Once the countdown ends the arrow hides only if the player is still visible.
				if(_currentTimerToHideObjectTracker >= 0)
				{
					_currentTimerToHideObjectTracker -= Time.deltaTime;
				
					if(_currentTimerToHideObjectTracker <= 0)
					{
						_currentTimerToHideObjectTracker = -1;
						if(!playerIsHidden)
						{
							_sprite.enabled = false;
						}
					}
				}
				else
				{
					// A player coming back into view starts the 0.5 s countdown rather than hiding
					// at once, so the arrow does not flicker at the frustum edge; a player leaving
					// view shows it at once.
					if(playerIsHidden != _sprite.enabled)
					{
						if(_sprite.enabled == true && playerIsHidden == false)
						{
							_currentTimerToHideObjectTracker = _totalTimeToHideObjectTracker;
						}
						else
						{
							_sprite.enabled = playerIsHidden;
						}
					}
				}

				// The arrow goes where the line from the rectangle center to the player crosses
				// the rectangle, rotated to point at the player.
				if(_sprite.enabled)
				{
					Vector3 screenPosition = _gameCamera.WorldToScreenPoint(_trackedObject.GetPosition());
					Vector2 screenPosition2D = VectorTools.Vector3ToXYVector2(screenPosition);
					
					Vector2 innerCenterPoint = _innerRectangle.center;
					Vector2 topRightPoint = new Vector2(_innerRectangle.xMax, _innerRectangle.yMin);
					Vector2 bottomLeftPoint = new Vector2(_innerRectangle.xMin, _innerRectangle.yMax);
					Vector2 topLeftPoint = new Vector2(_innerRectangle.xMax, _innerRectangle.yMax);
					Vector2 bottomRightPoint = new Vector2(_innerRectangle.xMin, _innerRectangle.yMin);
				
					Vector2 intersection;
					VectorTools.RectangleLineSegmentIntersect(screenPosition2D, innerCenterPoint, bottomRightPoint, topRightPoint, topLeftPoint, bottomLeftPoint, out intersection);
					SetSpriteOrientation(screenPosition, intersection);
					SetSpritePosition(intersection);
				}
			}
		}

		private Vector2 GetClampedScreenPosition(Vector3 screenPosition)
		{
			Vector2 clampedPosition;
			clampedPosition.x = Mathf.Clamp(screenPosition.x, (float)_innerRectangle.xMin, (float)_innerRectangle.xMax);
			clampedPosition.y = Mathf.Clamp(screenPosition.y, (float)_innerRectangle.yMin, (float)_innerRectangle.yMax);
			return clampedPosition;
		}
		
		/**
		 * @brief		Orientation of the object is the exact pointing orientation of the player
		 * @details		Take in parameter the 2 points and compute the angle of the object tracker to correctly
						orient it.
		 * @param		screenPosition		the position of the player on screen 
		 * @param		intersection		the position of the tracker on the inner rectangle
		 */
		private void SetSpriteOrientation(Vector2 screenPosition, Vector2 intersection)
		{
			// AngleOffset turns the direction angle into sprite rotation, the default 90 suiting
			// an arrow drawn pointing up.
			float angle = VectorTools.GetAbsoluteAngle(screenPosition - intersection) - AngleOffset;
			// The X and Y passed are quaternion components, not Euler angles.
			_sprite.cachedTransform.localRotation = Quaternion.Euler(new Vector3(_sprite.cachedTransform.localRotation.x, _sprite.cachedTransform.localRotation.y, angle));
		}
		
		/**
		 * @brief		Take a 2D screen position and calculate the 3D position accorded to camera
		 * @param		screenPosition	the 2D position to convert
		 */
		private void SetSpritePosition(Vector3 screenPosition)
		{
			Vector3 pos = _uiCamera.cachedCamera.ScreenToWorldPoint(screenPosition);
			// Keeps the sprite's own depth; only X and Y come from the screen point.
			pos.Set(pos.x, pos.y, _sprite.cachedTransform.position.z);
			_sprite.cachedTransform.position = pos;
		}
	}
}
