// Stand-in for UILabel (NGUI, a Unity UI library): a text widget. Nothing is drawn; the label
// keeps its text and the font, size, spacing, alignment and gradient set on it, so that what a
// screen shows can be read back from its labels.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] private string _text = "";
	[SerializeField] private Font _trueTypeFont;
	[SerializeField] private int _fontSize = 16;
	[SerializeField] private int _spacingX;
	[SerializeField] private NGUIText.Alignment _alignment = NGUIText.Alignment.Automatic;
	[SerializeField] private bool _applyGradient;
	[SerializeField] private Color _gradientTop = Color.white;
	[SerializeField] private Color _gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>The text shown; setting null shows nothing.</summary>
	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Font trueTypeFont
	{
		get { return _trueTypeFont; }
		set { _trueTypeFont = value; }
	}

	/// <summary>The label's font, whatever its kind; only engine fonts are kept.</summary>
	public Object ambigiousFont
	{
		get { return _trueTypeFont; }
		set { _trueTypeFont = value as Font; }
	}

	public int fontSize
	{
		get { return _fontSize; }
		set { _fontSize = Mathf.Clamp(value, 0, 256); }
	}

	public int spacingX
	{
		get { return _spacingX; }
		set { _spacingX = value; }
	}

	public NGUIText.Alignment alignment
	{
		get { return _alignment; }
		set { _alignment = value; }
	}

	public bool applyGradient
	{
		get { return _applyGradient; }
		set { _applyGradient = value; }
	}

	public Color gradientTop
	{
		get { return _gradientTop; }
		set { _gradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return _gradientBottom; }
		set { _gradientBottom = value; }
	}
}
