/*
 * Holds references to a stat bar's background, fill and progress bar, along with base dimensions
 * set in the Inspector, and lets callers resize the background and fill together.
 */
using UnityEngine;


public class RbiStatBar : MonoBehaviour
{
	[SerializeField]
	private int _baseWidth, _baseHeight;
	public int BaseWidth { get { return _baseWidth; } }
	public int BaseHeight { get { return _baseHeight; } }

	[SerializeField]
	private UISprite _statBG = null, _statFill = null;
	public UISprite StatBG { get { return _statBG; } }
	public UISprite StatFill { get { return _statFill; } }

	[SerializeField]
	private UIProgressBar _statProgressBar = null;
	public UIProgressBar StatProgressBar { get { return _statProgressBar; } }

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Background and fill always get the same width; BaseWidth itself is not changed.
	/// </summary>
	public void SetWidth(int newWidth)
	{
		_statBG.width = newWidth;
		_statFill.width = newWidth;
	}

	/// <summary>
	/// Height works the same way, and BaseHeight is left unchanged.
	/// </summary>
	public void SetHeight(int newHeight)
	{
		_statBG.height = newHeight;
		_statFill.height = newHeight;
	}
}
