using System;

using UnityEngine;



namespace Game
{
  // Container for Options Screen Size variables
  //
  // To create a new mod menu variable that can be edited within the Editor:
  //   1. Add a new variable below with the [SerializeField] prefix
  //   2. Save changes
  //   3. Select the "SellariaUIManager" object within a running version of the scene "MainBackEndScene"
  //      - Changes made within Play mode will not be saved
  //   4. Within the Inspector tab, dig down to the new variable and set its value
  //   5. From the top menu bar, go to "GameObject >> Apply Changes to Prefab"
  public class OptionsScreenSizeVariables : MonoBehaviour
  {
    [SerializeField] public UISprite ScreenSizeBox = null;
    [SerializeField] public Animator AnimationController = null;
    [SerializeField] public UIConstants UIConstants = null;
    [SerializeField] public UILabel DescriptionLabel = null;
    public enum eAnimationList
    {
      Intro = 0,
      Outro = 1
    }
    public event Action<eAnimationList> OnAnimationFinished = delegate {};

    /// <summary>
    /// The animation event passes an int that has to match the eAnimationList values (Intro 0,
    /// Outro 1).
    /// </summary>
    public void OnAnimationCallback(int animationId)
    {
      OnAnimationFinished((eAnimationList)animationId);
    }

    private void Awake()
    {
    }

    /// <summary>
    /// Drives the view's input polling each frame, because the view itself is not a MonoBehaviour.
    /// </summary>
    public void Update()
    {
      UIScreenFactory.OptionsScreenSizeViewInstance.Update();
    }
  }
}
