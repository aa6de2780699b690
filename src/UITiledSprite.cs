/*
 * A UISlicedSprite variant whose type property always reports Tiled.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	public override UIBasicSprite.Type type
	{
		get
		{
			return UIBasicSprite.Type.Tiled;
		}
	}
}
