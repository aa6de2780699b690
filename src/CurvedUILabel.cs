using UnityEngine;

/// <summary>
/// A label whose text is laid along an arc, used for the name and number on uniforms. It is set
/// up and driven exactly like a UILabel.
/// </summary>
public class CurvedUILabel : UILabel
{
}
