/*
 * Camera tuning values, field of view and two distances, that can be reset to defaults.
 */
using UnityEngine;
public interface GenericCameraConstants
{
	void ResetConstantsToDefaults();

    float FieldOfView { get; set; }
    float HorizontalDistance { get; set; }
    float VerticalDistance { get; set; }
}
