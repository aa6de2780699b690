/*
 * Plays a sprite-sheet flipbook on the renderer's material by shifting the main texture offset one
 * cell at a time. Start sizes a cell from the grid and places the offset on the top-left cell.
 * Update waits waitTime, then on each frame interval asks GetNextPosition for the next cell until
 * numberOfFrames is reached. After that it either holds the last cell or restarts when loop is
 * set.
 */
using UnityEngine;

public class RBI15LogoAnim : MonoBehaviour
{
	public float waitTime;

	public int numberOfFrames;

	public Vector2 rowsAndColumns;

	public float FPS;

	public bool loop;

	public bool play;

	public bool ifBaseballText;

	private float _currentFrame = 1f;

	private float _frameCounter;

	private float _timePerFrame;

	private Vector2 _startPosition;

	private Material _sharedMat;

	private float _waitCounter;

	private float xIncrement;

	private float yIncrement;

	private int xCount;

	private int yCount;

	private Vector2 newPos;

	private void Start()
	{
		this._timePerFrame = 1f / this.FPS;
		this._sharedMat = base.GetComponent<Renderer>().material;
		this.xIncrement = 1f / this.rowsAndColumns.x;
		this.yIncrement = 1f / this.rowsAndColumns.y;
		// This is the top row of the grid: for a 4x2 sheet, cells are 0.25 by 0.5 and this offset
		// is (0, 0.5).
		this._startPosition = new Vector2(0f, this.yIncrement * (this.rowsAndColumns.y - 1f));
		this._timePerFrame = 1f / this.FPS;
		if (!this.ifBaseballText)
		{
			this._sharedMat.SetTextureOffset("_MainTex", this._startPosition);
		}
		else
		{
			this._sharedMat.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
		}
	}

	private void Update()
	{
		this._waitCounter += Time.deltaTime;
		if (this._waitCounter >= this.waitTime)
		{
			this._frameCounter += Time.deltaTime;
			if (this._frameCounter >= this._timePerFrame)
			{
				if (this._currentFrame < (float)this.numberOfFrames)
				{
					this.newPos = this.GetNextPosition();
					this._sharedMat.SetTextureOffset("_MainTex", this.newPos);
					this._currentFrame += 1f;
				}
				else if (this.loop)
				{
					this._currentFrame = 1f;
					this._sharedMat.SetTextureOffset("_MainTex", this._startPosition);
					this.xCount = 0;
					this.yCount = 0;
				}
				// Resetting to zero rather than subtracting drops the leftover time, so frames
				// advance slightly slower than FPS.
				this._frameCounter = 0f;
			}
		}
	}

	/// <summary>
	/// Reads the current offset and moves one cell right. At a row's end it returns to x 0 one row
	/// lower. Past the last cell it returns the offset unchanged. For a 4x2 sheet, (0.75, 0.5)
	/// becomes (0, 0).
	/// </summary>
	public Vector2 GetNextPosition()
	{
		Vector2 textureOffset = this._sharedMat.GetTextureOffset("_MainTex");
		if ((float)this.xCount < this.rowsAndColumns.x - 1f)
		{
			textureOffset = new Vector2(textureOffset.x + this.xIncrement, textureOffset.y);
			this.xCount++;
		}
		else if ((float)this.yCount < this.rowsAndColumns.y - 1f)
		{
			this.xCount = 0;
			textureOffset = new Vector2(0f, textureOffset.y - this.yIncrement);
			this.yCount++;
		}
		return textureOffset;
	}
}
