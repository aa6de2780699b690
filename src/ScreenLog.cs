/*
 * Keeps an on-screen log: any code sets the static Message to append a numbered line, the setter
 * trims the text to the last kMaxLines lines, and OnGUI draws it each GUI pass in a label starting
 * two thirds across the screen.
 */
using UnityEngine;

public class ScreenLog : MonoBehaviour {
	
	private static string _message = string.Empty;
	
	private const int kMaxLines = 40;
	
	private static int _lines = 0;
	
	
	void OnGUI() {
		GUI.color = Color.white;
		GUI.skin.label.fontSize = 14;
		
		GUI.Label(new Rect(Screen.width - Screen.width/3, 0, Screen.width, Screen.height), Message);
	}
	
	public static string Message {
		get{
			return _message;
		}
		set{
			++_lines;
			
			_message = _message + "\n" + _lines + ": " + value;
			
			// _lines only grows; when trimming, each kept line's old number is cut off at its
			// first space and a new number is prefixed.
			if(kMaxLines < _lines) {
				// split the string in lines
				string[] lines = _message.Split(new char[]{'\n'});
				
				// make the first line like:
				// 5: hello
				_message = (_lines - kMaxLines) + ": " + lines[lines.Length - kMaxLines].Substring(lines[lines.Length - kMaxLines].IndexOf(' ') + 1);
				
				for (int i = lines.Length - kMaxLines + 1; i < lines.Length; ++i) {
					// append the other lines
					_message = _message + "\n" + (_lines - (lines.Length - i)) + ": " + lines[i].Substring(lines[i].IndexOf(' ') + 1);
				}
			}
		}
	}
}
