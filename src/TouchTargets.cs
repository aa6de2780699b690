using UnityEngine;

/// <summary>
/// Per-frame touch targets (world points a touch aimed at), kept like Buttons: a target sent lands
/// in a pending set and is visible from the next Update until Reset.
/// </summary>
public class TouchTargets
{
	public enum eTouchTargetID
	{
		ke_None = -1,
		ke_Count
	}

	public TouchTargets()
	{
		mtv3_Targets = new Vector3[(int)eTouchTargetID.ke_Count];
		mtb_Targets = new bool[(int)eTouchTargetID.ke_Count];
		mtv3_ReceivedTargets = new Vector3[(int)eTouchTargetID.ke_Count];
		mtb_ReceivedTargets = new bool[(int)eTouchTargetID.ke_Count];
	}

	public void Update()
	{
		for (int i = 0; i < (int)eTouchTargetID.ke_Count; i++)
		{
			if (mtb_ReceivedTargets[i])
			{
				mtv3_Targets[i] = mtv3_ReceivedTargets[i];
				mtb_Targets[i] = true;
				mtb_ReceivedTargets[i] = false;
			}
		}
	}

	public void Reset()
	{
		for (int i = 0; i < (int)eTouchTargetID.ke_Count; i++)
		{
			mtb_Targets[i] = false;
		}
	}

	public void SendTouchTarget(eTouchTargetID ae_TouchTargetID, Vector3 av3_Target)
	{
		// ke_None is ignored, like an unmapped button.
		if (ae_TouchTargetID != eTouchTargetID.ke_None)
		{
			mtv3_ReceivedTargets[(int)ae_TouchTargetID] = av3_Target;
			mtb_ReceivedTargets[(int)ae_TouchTargetID] = true;
		}
	}

	public bool HasTouchTarget(eTouchTargetID ae_TouchTargetID)
	{
		return mtb_Targets[(int)ae_TouchTargetID];
	}

	public Vector3 GetTouchTarget(eTouchTargetID ae_TouchTargetID)
	{
		return mtv3_Targets[(int)ae_TouchTargetID];
	}

	Vector3[] mtv3_Targets;
	bool[] mtb_Targets;
	Vector3[] mtv3_ReceivedTargets;
	bool[] mtb_ReceivedTargets;
}
