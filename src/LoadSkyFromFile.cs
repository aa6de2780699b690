/*
 * At start, loads the text asset's parameters into sky, defaulting to TOD_Sky.Instance when sky is
 * unset.
 */
using UnityEngine;

public class LoadSkyFromFile : MonoBehaviour
{
   public TOD_Sky sky;

   public TextAsset textAsset;

   protected void Start()
   {
      if (sky == null)
         sky = TOD_Sky.Instance;

      if (textAsset != null)
         sky.LoadParameters(textAsset.text);
   }
}
