/*
 * Stores difficulty settings as a ScriptableObject asset: a difficulty index that defaults to
 * Medium, plus time scale and slow pitch values whose setters ignore zero or negative input.
 */
using UnityEngine;

public class DifficultyContext : ScriptableObject
{

    public string[] difficulties = new string[] {"Easy", "Medium", "Hard"};

	public enum Difficulties
	{
		Easy,
		Medium,
		Hard
	};
	
	[SerializeField] private int _difficulty = (int)(Difficulties.Medium);
	public int Difficulty
	{
		get { return _difficulty; }
		// Any int is stored as given, even outside the enum's range.
		set { _difficulty = value; }
	}
	
	[SerializeField] private float _timeScale = 1.0f;
	public float TimeScale
	{
		get { return _timeScale; }
		set { if(value > 0) _timeScale = value; }
	}
	
	[SerializeField] private float _slowPitch = 1.0f;
	public float SlowPitch
	{
		get { return _slowPitch; }
		set { if(value > 0) _slowPitch = value; }
	}
	
}
