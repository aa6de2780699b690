/*
 * Gives a button a light that fades between two intensities, and tints its mesh material and label
 * between two colors as focus and press change. ActivateLight only sets the fade direction, and it
 * jumps the intensity straight there when no animation is wanted. Update then eases the light
 * toward its target each frame. Hovering switches to the normal color with the light rising.
 * Leaving fades the light and sets the selected color, while releasing fades the light and sets
 * the normal color.
 */
using UnityEngine;

public class UIButtonLight : MonoBehaviour
{
	[SerializeField] Light _light;

	[SerializeField] Renderer _mesh;

	[SerializeField] UILabel _label;

	[SerializeField] float _normalLightIntensity;
	[SerializeField] float _overLightIntensity;

	[SerializeField] Color _normalStateColor;
	[SerializeField] Color _selectedStateColor;

	[SerializeField] float _intensitySmooth = 3f;
	
	bool _increasingIntensity;
	float _targetIntensity;

	public Light Light { get { return _light; } }

	public Renderer Mesh { get { return _mesh; } }

	public UILabel Label { get { return _label; } }

	public float NormalLightIntensity { get { return _normalLightIntensity; } }
	public float OverLightIntensity { get { return _overLightIntensity; } }
	
	public Color NormalStateColor { get { return _normalStateColor; } }
	public Color SelectedStateColor { get { return _selectedStateColor; } }

	public float IntensitySmooth { get { return _intensitySmooth; } }

	// --------------------------------------------------------------
	// Unity lifecycle events
	// --------------------------------------------------------------
	void Awake()
	{
		// Starts with the selected color and the light set straight to normal intensity, with no
		// fade.
		SetMaterialColor( SelectedStateColor );
		ActivateLight( false, false );
	}

	void Update()
	{
		UpdateLightIntensity();
	}

	// --------------------------------------------------------------
	// Button event callback functions
	// --------------------------------------------------------------
	public virtual void OnPress( bool isPressed )
	{
		if( isPressed )
		{
		}
		else
		{
			ActivateLight( false, true );
			SetMaterialColor( NormalStateColor );
		}       
	}

	public virtual void OnFocus( bool isOver )
	{
		if( isOver )
		{
			SetMaterialColor( NormalStateColor );
			ActivateLight( true, true );
		}
		else
		{
			ActivateLight( false, true );
			SetMaterialColor( SelectedStateColor );
		}
	}

	// --------------------------------------------------------------
	// Asset changing methods
	// --------------------------------------------------------------
	void SetMaterialColor( Color color )
	{
		if( Mesh != null )
		{
			// Only the first material of the renderer is tinted.
			Mesh.materials[0].color = color;
		}
		if( Label != null )
		{
			Label.color = color;
		}
	}

	void ActivateLight( bool isOn, bool withAnimation )
	{
		if( Light != null )
		{
			if( isOn )
			{
				_increasingIntensity = true;
				if( !withAnimation )
				{
					Light.intensity = OverLightIntensity;
				}
			}
			else
			{
				_increasingIntensity = false;
				if( !withAnimation )
				{
					Light.intensity = NormalLightIntensity;
				}
			}
		}
	}

	void UpdateLightIntensity()
	{
		// The target is recomputed from the flag every frame, even when no light is assigned.
		_targetIntensity = _increasingIntensity ? OverLightIntensity : NormalLightIntensity;
		if( Light == null )
		{
			return;
		}
		// Lerp uses t = smooth × deltaTime; at 3 and 60 fps t is 0.05, so going from 0 toward 1
		// gives 0.05 after the first frame, and each frame covers 5% of the remaining gap.
		Light.intensity = Mathf.Lerp( Light.intensity, _targetIntensity, IntensitySmooth * Time.deltaTime );
	}
}
