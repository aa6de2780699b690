// Stand-in for UnityEngine.SceneManagement.LoadSceneMode (engine): how SceneManager loads a scene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
