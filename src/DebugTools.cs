using System;
using System.Diagnostics;
using UnityEngine;
using GameFramework;
using Debug = UnityEngine.Debug;

public class DebugTools
{
	// Since this accesses UnityEngine.Debug from a non-MonoBehaviour context, this won't start as set (UnityEngine 5.2b1)
	private static bool IsDebugBuild { get; set; }
	
	static DebugTools()
	{
		// Cached once, when the class is first used.
		IsDebugBuild = Debug.isDebugBuild;
	}
#region Logic Assertions

	/// <summary>
	/// Calls and their argument expressions are removed unless ENABLE_ASSERTS is defined.
	/// </summary>
	[Conditional("ENABLE_ASSERTS")]
	public static void Assert( bool condition, string message = "Assertion check failed" )
	{
		if( IsDebugBuild && !condition )
		{
			Debug.LogError( message + "\nTrace:\n" + Environment.StackTrace + "\n" );

			// Pauses the editor player so the failing state can be inspected.
			Debug.Break();
		}
	}

	public static void AssertEditor( bool condition, string message = "Assertion check failed" )
	{
	}

	[Conditional( "ENABLE_WARNINGS" )]
	public static void Warning( bool condition, string message )
	{
		if( !condition )
		{
		}
	}

	[Conditional( "ENABLE_WARNINGS" )]
	public static void Warning( string message )
	{
		Debug.Log( message );
	}

	/// <summary>
	/// Each logging method is compiled out unless its own symbol is defined.
	/// </summary>
	[Conditional( "ENABLE_LOGS" )]
	public static void Log( string message )
	{
		Debug.Log( message );
	}

	[Conditional( "ENABLE_WARNINGS" )]
	public static void LogWarning( string message )
	{
		Debug.LogWarning( message );
	}

	[Conditional( "ENABLE_ERRORS" )]
	public static void LogError( string message )
	{
		Debug.LogError( message );
	}
#endregion


#region Drawing tools

	public static void DrawDebugHorizontalLineV2(Vector2 from, Vector2 to, float height, Color ao_Color, float duration = 0.0f, bool depthTest = false)
	{
		Vector3 af_From = from.ToVector3XZ();
		// Both ends get the same y, so the line is level at the given height.
		af_From.y = height;

		Vector3 af_To = to.ToVector3XZ();
		af_To.y = height;

		Debug.DrawLine(af_From, af_To, ao_Color, duration, depthTest);
	}

	public static void DrawDebugVerticalLineV2(Vector2 av2_Position, float height, Color ao_Color, float duration = 0.0f, bool depthTest = false)
	{
		Vector3 av3_Position = av2_Position.ToVector3XZ();
		DrawDebugVerticalLine( av3_Position, height, ao_Color, duration, depthTest );
	}
	public static void DrawDebugVerticalLine( Vector3 av3_Position, float height, Color ao_Color, float duration = 0.0f, bool depthTest = false )
	{
		Vector3 af_Top = av3_Position;
		// A negative height draws the line downward from the position.
		af_Top.y = av3_Position.y + height;

		Debug.DrawLine( av3_Position, af_Top, ao_Color, duration, depthTest );
	}

	public static void DrawMarkerAtPosition( Vector3 av3_Position, Color ao_Color, int directionToDraw = 16383 )
	{
		DrawMarkerAtPosition( av3_Position, ao_Color, 0.5f, true, directionToDraw );
	}

	static bool GetDrawInfoFromDirectionMask( int mask, Vector3 position, Direction3D startDirectionMask, Direction3D endDirectionMask, Vector3 offsetVector, ref DrawInfo drawInfo )
	{
		int startInt = (int)startDirectionMask;
		int endInt = (int)endDirectionMask;

		// The combined test runs first, so it takes priority over the two half-line cases.
		if( mask.TestMask( startInt | endInt ) )
		{
			// Example: position (1,0,0) with offset (0.5,0,0) gives a line from (0.5,0,0) to
			// (1.5,0,0).
			drawInfo.StartPosition = position - offsetVector;
			drawInfo.EndPosition = position + offsetVector;
			return true;
		}

		if( mask.TestMask( startInt ) )
		{
			drawInfo.StartPosition = position - offsetVector;
			drawInfo.EndPosition = position;
			return true;
		}
		
		if( mask.TestMask( endInt ) )
		{
			drawInfo.StartPosition = position;
			drawInfo.EndPosition = position + offsetVector;
			return true;
		}

		// When nothing matches, drawInfo keeps its previous ends.
		return false;
	}

	private class DrawInfo
	{
		private Vector3 _startPosition;

		internal Vector3 StartPosition
		{
			get { return _startPosition; }
			set { _startPosition = value; }
		}
		
		private Vector3 _endPosition;

		internal Vector3 EndPosition
		{
			get { return _endPosition; }
			set { _endPosition = value; }
		}

	}
	
	
	public static void DrawMarkerAtPosition( Vector3 av3_Position, Color ao_Color, float af_Size, bool ab_DrawSecondaryLines, int directionToDraw = 16383 )
	{
		// Early out if there's nothing to draw
		if( directionToDraw == 0 )
		{
			return;
		}

		// Gizmos calls only draw from OnDrawGizmos or OnDrawGizmosSelected.
		Gizmos.color = ao_Color;

		//
		// Primary directions
		//

		DrawInfo drawInfo = new DrawInfo();
		// One DrawInfo is shared by every axis, and each matching call overwrites both ends before
		// drawing.
		if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eLeft, Direction3D.eRight, (Vector3.right * af_Size), ref drawInfo))
		{
			Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
		}

		if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eBottom, Direction3D.eTop, (Vector3.up * af_Size), ref drawInfo))
		{
			Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
		}

		if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eBackward, Direction3D.eForward, (Vector3.forward * af_Size), ref drawInfo))
		{
			Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
		}

		// The diagonal offsets are size times root two long, so size 0.5 reaches about 0.707 from
		// the centre.
		if( ab_DrawSecondaryLines )
		{
			//
			// Secondary directions
			//
			if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eBackwardBottom, Direction3D.eForwardTop, ( Vector3.forward + Vector3.up ) * af_Size, ref drawInfo))
			{
				Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
			}
			if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eBackwardTop, Direction3D.eForwardBottom, ( Vector3.forward - Vector3.up ) * af_Size, ref drawInfo))
			{
				Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
			}
			if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eBottomLeft, Direction3D.eTopRight, ( Vector3.right + Vector3.up ) * af_Size, ref drawInfo))
			{
				Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
			}
			if (GetDrawInfoFromDirectionMask(directionToDraw, av3_Position, Direction3D.eTopLeft, Direction3D.eBottomRight, ( Vector3.right - Vector3.up ) * af_Size, ref drawInfo))
			{
				Gizmos.DrawLine(drawInfo.StartPosition, drawInfo.EndPosition);
			}
		}
	}

	public static void DrawDebugMarkerAtPosition( Vector3 av3_Position, Color ao_Color )
	{
		DrawDebugMarkerAtPosition( av3_Position, ao_Color, 0.5f, true );
	}

	public static void DrawDebugMarkerAtPosition( Vector3 av3_Position, Color ao_Color, float af_Size, bool ab_DrawSecondaryLines )
	{
		// With no duration each line lasts one frame, and all lines are drawn with no direction
		// mask.
		Debug.DrawLine( av3_Position - ( Vector3.right * af_Size ), av3_Position + ( Vector3.right * af_Size ), ao_Color );
		Debug.DrawLine( av3_Position - ( Vector3.up * af_Size ), av3_Position + ( Vector3.up * af_Size ), ao_Color );
		Debug.DrawLine( av3_Position - ( Vector3.forward * af_Size ), av3_Position + ( Vector3.forward * af_Size ), ao_Color );

		if( ab_DrawSecondaryLines )
		{
			Debug.DrawLine(av3_Position - (Vector3.forward * af_Size) - Vector3.up * af_Size, av3_Position + (Vector3.forward * af_Size) + Vector3.up * af_Size, ao_Color);
			Debug.DrawLine(av3_Position - (Vector3.forward * af_Size) + Vector3.up * af_Size, av3_Position + (Vector3.forward * af_Size) - Vector3.up * af_Size, ao_Color);
			Debug.DrawLine(av3_Position - (Vector3.right * af_Size) - Vector3.up * af_Size, av3_Position + (Vector3.right * af_Size) + Vector3.up * af_Size, ao_Color);
			Debug.DrawLine(av3_Position - (Vector3.right * af_Size) + Vector3.up * af_Size, av3_Position + (Vector3.right * af_Size) - Vector3.up * af_Size, ao_Color);
		}
	}

	public static void DrawArrow( Vector3 av3_From, Vector3 av3_To, Color ao_Color )
	{
		Gizmos.color = ao_Color;

		// Head size is derived from half the arrow length through ToClampedPercent.
		Vector3 av3_DirVector = (av3_To - av3_From).normalized * Utilities.ToClampedPercent((av3_To - av3_From).magnitude * 0.5f, 1.0f);

		// Calculate some points around to make the tip of the line look like a normal pool cue
		Vector3 av3_FirstTip = av3_To - VectorTools.TurnBy(av3_DirVector, Camera.current.transform.forward, 15.0f);
		// Both tips turn about the current camera's forward axis, and Camera.current is only set
		// while a camera renders, as in gizmo callbacks.
		Vector3 av3_SecondTip = av3_To - VectorTools.TurnBy(av3_DirVector, Camera.current.transform.forward, -15.0f);

		// Our main line
		Gizmos.DrawLine( av3_From, av3_To - av3_DirVector );

		// Our cue tip
		Gizmos.DrawLine( av3_To, av3_FirstTip );
		Gizmos.DrawLine( av3_To, av3_SecondTip );
		Gizmos.DrawLine( av3_FirstTip, av3_SecondTip );
	}

	/// <summary>
	/// Draws an arrow using Debug.DrawLine.
	/// </summary>
	/// <param name="av3_From"></param>
	/// <param name="av3_To"></param>
	/// <param name="ao_Color"></param>
	public static void DrawDebugArrow( Vector3 av3_From, Vector3 av3_To, Color ao_Color )
	{
		Debug.DrawLine( av3_From, av3_To, ao_Color );

		// Normalized, so the head is one unit long at any arrow length; when From equals To the
		// vector is zero and no head shows.
		Vector3 av3_DirVector = (av3_To - av3_From).normalized;

		// Calculate some points around to make the tip of the line look like a normal pool cue
		Vector3 av3_firstTip = av3_To - VectorTools.TurnBy(av3_DirVector, Vector3.forward, 25.0f);
		// These tips turn about world forward, not the camera.
		Vector3 av3_secondTip = av3_To - VectorTools.TurnBy(av3_DirVector, Vector3.forward, -25.0f);

		// Known when using Debug.DrawLine: "Note: The line is drawn non-transparent if “depth test” are enabled. It is NOT RECOMMENDED that this function is called in any of the OnGUI() methods – if it is, lines won’t be visible and will flicker whenever the scene view is repainted."
		// Our cue tip
		Debug.DrawLine(av3_To, av3_firstTip, ao_Color);
		Debug.DrawLine(av3_To, av3_secondTip, ao_Color);
	}

	/// <summary>
	/// Draws a circle made up of segments, each being it's own line.
	/// </summary>
	/// <param name="center"></param>
	/// <param name="radius"></param>
	/// <param name="resolution"></param>
	/// <param name="color"></param>
	public static void DrawCircle(Vector3 center, float radius, int resolution, Color color)
	{
		// The first segment starts at Vector3.forward scaled by radius.
		Vector2 eastPos = Vector3.forward.ToVector2XZ() * radius;
		// A resolution of 8 gives 45-degree segments, and a resolution of 0 or less draws nothing.
		for(int i = 0; i < resolution; i++)
		{
			var startPos = center + (eastPos.Rotate(360f / resolution * i)).ToVector3XZ();
			var endPos = center + (eastPos.Rotate(360f / resolution * (i + 1))).ToVector3XZ();
			Debug.DrawLine(startPos, endPos, color);
		}
	}

	/// <summary>
	/// Previously, this function returned a string path to the object that was being inspected... It also had the ability to cache transforms and such, but that caused problems in the editor.
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public static string GetHierarchy( GameObject obj )
	{
		string hierarchy = obj.name;

		// Walks up to the scene root, prepending each parent's name.
		while( obj.transform.parent != null )
		{
			obj = obj.transform.parent.gameObject;
			hierarchy = obj.name + "/" + hierarchy;
		}

		// The result is wrapped in quotes, e.g. "World/Unit/Head" including the quote marks.
		return "\"" + hierarchy + "\"";
	}
	#endregion // Drawing tools
}
