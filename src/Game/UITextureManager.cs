/*
 * Loads the 32 team logos, their normal maps and a bumped-diffuse material per team for UI use.
 * Start builds the texture arrays and runs LoadUITextures, which loads each missing or mismatched
 * texture asynchronously, one team per frame, then sets AssetsLoaded. AccessibleTextureArray reads
 * that flag: while it is false, its indexer loads an empty slot synchronously. UnloadUITextures
 * clears the flag so textures load on demand again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// UI texture manager. List all textures to be used in the UI and loads them cause they're not on a atlas.
/// </summary>
namespace Game
{
  public class UITextureManager : ManagerSingleton
  <UITextureManager>
  {

    private readonly string kTeamTexturePath = "HighResTeamLogos/";
    private readonly string kNormalSuffix = "_NRM";
    private readonly string kMatSuffix = "_MAT";

    public AccessibleTextureArray TeamLogoTextures;
    public AccessibleTextureArray TeamNormalMaps;
    public Material[] TeamMaterials;

    public bool AssetsLoaded = false;

    //we're using a RBI shader here
    Color kSpecColor = new Color(0.6601f, 0.6768f, 1.0f,1.0f);

    void Start()
    {
      TeamLogoTextures = new AccessibleTextureArray(kTeamTexturePath, string.Empty);
      TeamNormalMaps = new AccessibleTextureArray(kTeamTexturePath, kNormalSuffix);
      TeamMaterials = new Material[32];
      StartCoroutine(LoadUITextures());
    }

    public IEnumerator LoadUITextures()
    {
      for (var i = 0; i < 32; ++i)
      {
        // While AssetsLoaded is false, the first test short-circuits and every logo is loaded.
        // After that, only a null slot or one whose name differs from the uppercase team
        // abbreviation is reloaded.
        if (!AssetsLoaded || TeamLogoTextures[i] == null || (TeamLogoTextures[i] != null && TeamLogoTextures[i].name != ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)i).Abbreviation.ToUpper()))
          yield return StartCoroutine(LoadTexture(kTeamTexturePath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)i).Abbreviation.ToUpper(),
          delegate (Texture2D value)
          {
            // The callback captures the shared loop variable i; it writes the right slot only
            // because each load is awaited before i advances.
            TeamLogoTextures[i] = value;
          }));

        // Reading an empty slot here before AssetsLoaded is set loads it synchronously, with the
        // fallback texture if it is absent, so the asynchronous load may follow.
        if (TeamNormalMaps[i] == null || (TeamNormalMaps[i] != null && TeamNormalMaps[i].name != ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)i).Abbreviation.ToUpper() + kNormalSuffix))
          yield return StartCoroutine(LoadTexture(kTeamTexturePath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)i).Abbreviation.ToUpper() + kNormalSuffix,
          delegate (Texture2D value)
          {
            TeamNormalMaps[i] = value;
          }));

        //We are using a custom shader for this particular case.

        if (TeamMaterials[i] == null)
        {
          TeamMaterials[i] = new Material(Shader.Find("RBI/UI/Cutout/Bumped Diffuse"));
          TeamMaterials[i].SetColor("_SpecColor", kSpecColor);
          TeamMaterials[i].name = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((Game.eTeam)i).Abbreviation.ToUpper() + kMatSuffix;
        }


        // Waits one frame per team, so the work is spread across frames.
        yield return null;
      }
      AssetsLoaded = true;
    }

    public void LoadTextureResources()
    {
      StartCoroutine(LoadUITextures());
    }

    private IEnumerator LoadTexture(string texPath, System.Action<Texture2D> result)
    {
      ResourceRequest request = Resources.LoadAsync(texPath, typeof(Texture2D));

      yield return request;

      // Passes null when no Texture2D exists at the path.
      result(request.asset as Texture2D);
    }

    public void UnloadUITextures()
    {
      for (int i = 0; i < 32; ++i)
      {
        Resources.UnloadAsset(TeamLogoTextures[i]);
        Resources.UnloadAsset(TeamNormalMaps[i]);
        TeamMaterials[i] = null;
      }

      // Clearing the flag makes the indexers load textures on demand again.
      AssetsLoaded = false;
      Resources.UnloadUnusedAssets();
    }

    protected override void DoDestroy()
    {
      for (int i = 0; i < 32; ++i)
      {
        Resources.UnloadAsset(TeamLogoTextures[i]);
        Resources.UnloadAsset(TeamNormalMaps[i]);
        TeamMaterials[i] = null;
      }


      Resources.UnloadUnusedAssets();
      base.DoDestroy();
    }
  }
}
