/*
 * Stores a two-dimensional grid as one flat serialized array in column-major order, with separate
 * lists of horizontal and vertical titles. UpdateArray resizes the grid and keeps the cells where
 * old and new sizes overlap; the indexer checks positions against the current sizes before reading
 * or writing. Empty subclasses fix the element type, and a MonoBehaviour holds one float grid and
 * exposes it through ICanContainArray2D.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable()]
public class Array2D <T>
{
	[SerializeField]
	private int sizeI = 0;
	[SerializeField]
	private int sizeJ = 0;

	[SerializeField]
	private T[] mArray;

	public List <string>	mto_HorizontalTitle = new List <string>();
	public List <string>	mto_VerticalTitle = new List <string>();

	private bool		mb_IsEditableSize = true;

	/// <summary>
	/// Cells outside the overlap get default(T). Example: going from 2x3 to 3x2, cell (1,1) moves
	/// from offset 1+1*2=3 to 1+1*3=4.
	/// </summary>
	public void			UpdateArray(int i, int j)
	{
		T[] nArray = new T[i*j];

		for (int k=0; k < sizeI && k < i; ++k)
		{
			for (int l=0; l < sizeJ && l < j; ++l)
			{
				nArray[k+l*i] = mArray[k+l*sizeI];
			}
		}
		// The copy above reads with the old sizeI, so the sizes must be replaced only after it
		// finishes.
		sizeI = i;
		sizeJ = j;
		mArray = nArray;
	}

	public int GetSizeI() { return sizeI; }
	public int GetSizeJ() { return sizeJ; }

	public T this[int i, int j]
	{
		get
		{
			if (i >= GetSizeI() || j >= GetSizeJ())
			{
				Debug.LogError(string.Format("DimArray - Invalid Value i_{0}, j_{1}", i, j));
				throw new System.IndexOutOfRangeException();
			}

			// Offset is i + j*sizeI, so (2,1) in a grid three wide is element 5.
			return mArray[i+j*GetSizeI()];
		}
		set {
			if (i >= GetSizeI() || j >= GetSizeJ())
			{
				Debug.LogError(string.Format("DimArray - Invalid Value i_{0}, j_{1}", i, j));
				throw new System.IndexOutOfRangeException();
			}

			mArray[i+j*GetSizeI()] = value;}
	}

	public void	ClearTitle()
	{
		mto_HorizontalTitle.Clear();
		mto_VerticalTitle.Clear();
	}

	public void	AddVerticalTitle(string title)
	{
		mto_VerticalTitle.Add(title);
	}

	public void	AddHorizontalTitle(string title)
	{
		mto_HorizontalTitle.Add(title);
	}

	public string	GetHorizontalTitle(int index)
	{
		return mto_HorizontalTitle[index];
	}

	public string	GetVerticalTitle(int index)
	{
		return mto_VerticalTitle[index];
	}

	public bool HasHorizontalTitle(int index)
	{
		// Lets callers test an index before GetHorizontalTitle, which indexes the list directly.
		return index < mto_HorizontalTitle.Count;
	}

	public bool HasVerticalTitle(int index)
	{
		return  index < mto_VerticalTitle.Count;
	}

	public bool IsEditableSize
	{
		get { return mb_IsEditableSize; }
		set { mb_IsEditableSize = value; }
	}
}

[Serializable()]
public class Array2DFloat : Array2D<float>
{ }

[Serializable()]
public class Array2DInt : Array2D<int>
{ }

[Serializable()]
public class Array2DString : Array2D<string>
{ }

[Serializable()]
public class Array2DObject : Array2D<object>
{ }

[Serializable()]
public class Array2DChar : Array2D<char>
{ }

[Serializable()]
public class Array2DGameObject : Array2D<GameObject>
{ }

[Serializable()] // Don't forget the serializable() attribute here !!!
public class MyArray2DClassExample : MonoBehaviour, ICanContainArray2D<Array2DFloat>
{
	public Array2DFloat myArray = new Array2DFloat();

	/// <summary>
	/// aIndex is not used; the single stored array is always returned.
	/// </summary>
	public Array2DFloat GetSerializableArray2D(int aIndex)
	{
		return myArray;
	}

	public void SetSerializableArray2D(Array2DFloat aArray)
	{
		myArray = aArray;
	}

	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
