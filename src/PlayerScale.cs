using UnityEngine;

public class PlayerScale : MonoBehaviour 
{
	/// <summary>
	/// Blend shape weights are kept in 0 to 99, with 49.5 the midpoint; the default scale of 49
	/// sits just below it.
	/// </summary>
	const float _maxBlend = 99.0f;
	const float _minBlend = 0.0f;
	
	const float _midBlend = 49.5f;
	
    [SerializeField]
	AnimationCurve _correctiveCurve;

    int _previousScale = 49;

    [SerializeField]
    int _scaleValue = 49;

	public int ScaleValue
	{
        get { return _scaleValue; }
		set { _scaleValue = value; } 
	}

	void UpdateScale()
	{
        bool hotFix = false;
        // With this set, UpdateScale only records the value and returns, so no blend shapes are
        // written.
        hotFix = true;

        if(hotFix)
        {
            _previousScale = _scaleValue;
            return;
        }

        var skins = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		int idx = 0;
		foreach(var skin in skins)
		{
            if(skin.sharedMesh != null)
            {
                for (int i = 0; i < skin.sharedMesh.blendShapeCount; ++i)
                {
                    string shapeName = skin.sharedMesh.GetBlendShapeName(i);

                    if (shapeName.EndsWith(".BlendShape"))
                    {
                        //All helmet shapes are broken, I got no reason to why it's off-center, we can adjust as needed,
                        //but for now while bugs are being fixed we'll always be scaled "normal" in helmet,
                        //this way don't compress or grow nose
                        float shapeValue = Mathf.Clamp((float)_scaleValue, _minBlend, _maxBlend);
                        // Helmet and cap shapes are pinned at the maximum weight whatever the
                        // scale.
                        if (shapeName.Contains("Helmet") || shapeName.Contains("BaseballCap"))
                        {
                            shapeValue = _maxBlend;
                        }

                        skin.SetBlendShapeWeight(i, shapeValue);
                        ++idx;
                    }
                    else if (shapeName.EndsWith(".Corrective"))
                    {
                        // The curve output is treated as a percentage and mapped onto 0..99, e.g.
                        // a curve value of 50 gives 50/100*99 = 49.5.
                        float correctiveValue = _correctiveCurve.Evaluate((float)_scaleValue) / 100.0f * _maxBlend;

                        correctiveValue = Mathf.Clamp(correctiveValue, _minBlend, _maxBlend);

                        skin.SetBlendShapeWeight(i, correctiveValue);
                    }
                }
            }
		}

        _previousScale = _scaleValue;
	}
	
	// Use this for initialization
	void Start () 
	{
		UpdateScale();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reapplies only when the value changed since the last update, so setting ScaleValue takes
		// effect on the next frame.
		if(_scaleValue != _previousScale)
		{
			UpdateScale();
		}
	}
}
