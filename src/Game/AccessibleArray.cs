using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;

namespace Game
{
  /// <summary>
  /// "Usefull" array using typechecking to prevent unconventional setting.
  /// </summary>
  public class AccessibleArray<T>
  {
    private T[] arr;
    /// <summary>
    /// The argument is ignored; this builds an empty array.
    /// </summary>
    public AccessibleArray (T x)
    {
      arr = new T[0];
    }

    public AccessibleArray (int size)
    {
      arr = new T[size];
    }

    /// <summary>
    /// Reads outside the bounds return default(T) instead of throwing; writes still throw.
    /// </summary>
    public T this [int i]
    {
      set { this.arr[i] = value; }
      get
      {
        if (i >= 0 && i < arr.Length)
        {
          return this.arr[i];
        }
        return default(T);
      }
    }
  }
  /// <summary>
  /// Usefull Array<Texture2d> class to allow texture loading on demand.
  /// Attempts to load team logos from the base path using ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)index) as a key.
  /// If it fails to find a particular teams logo, it attempt to load an alternate fallback texture
  /// </summary>
  public class AccessibleTextureArray
  {
    /// <summary>
    /// Lazily loaded team textures indexed by team number, 32 slots.
    /// </summary>
    private string stringPath;
    private string suffix;
    private Texture2D[] texArr;

    private readonly string fallbackTexturePath = "texture_not_found.png";

    public AccessibleTextureArray(string initpath, string suffix)
    {
      stringPath = initpath;
      this.suffix = suffix;
      texArr = new Texture2D[32];
    }

    public Texture2D this[int i]
    {
      set
      {
        this.texArr[i] = value;
      }
      get
      {
        // Once the manager reports assets loaded, the slot is returned as is, even null, with no
        // synchronous load.
        if (ManagerSingleton<UITextureManager>.Instance.AssetsLoaded || this.texArr[i] != null)
        {
          return this.texArr[i];
        }

        // The key is the base path, the uppercase team abbreviation and the suffix, so an index
        // must map to an eTeam value.
        string s = this.stringPath+ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)i).Abbreviation.ToUpper() + this.suffix;

        this.texArr[i] = Resources.Load (s) as Texture2D;
        // A missing texture falls back to a shared placeholder, so the slot is not null once this
        // path runs.
        this.texArr[i] = this.texArr[i] == null ? Resources.Load(fallbackTexturePath) as Texture2D : this.texArr[i];

        return this.texArr[i];
      }
    }

    public int Length
    {
      get { return this.texArr.Length; }
    }

    public IEnumerator<Texture2D> GetEnumerator()
    {
      for (int index = 0; index < this.texArr.Length; index++)
      {
        yield return this.texArr[index];
      }
    }
  }
}
