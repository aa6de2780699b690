// Stand-in for UILocalize (NGUI, a Unity UI library): gives the label on its object the text of
// its key in the current language, when it is switched on and whenever the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>The key in the text table; empty means the label's own text is the key.</summary>
	public string key;

	bool _started;

	void Start()
	{
		_started = true;
		OnLocalize();
	}

	void OnEnable()
	{
		if (_started) OnLocalize();
	}

	/// <summary>Sets the label's text to the key's text in the current language.</summary>
	public void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
