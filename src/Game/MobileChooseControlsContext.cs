/*
 * Builds the mobile control choice screen as a MenuContext with one MobileChooseControlsComponent,
 * held in a private field and created without arguments. The enter pair links MenuComponent to
 * that component, and the leave pair links the component to MenuComponent. No transition component
 * is added, unlike the main-menu screens that share the same menu pairing.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class MobileChooseControlsContext : MenuContext
    {
        #region Private Fields

        private MobileChooseControlsComponent mMobileChooseControls;

        #endregion

        #region Private Methods

        public MobileChooseControlsContext(
                                          GFAsyncTaskMgr aAsyncTaskMgr,
                                          string uiLayerName,
                                          UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            mMobileChooseControls = new MobileChooseControlsComponent();
            AddContextComponent(mMobileChooseControls);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          mMobileChooseControls);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          mMobileChooseControls,
                                          MenuComponent);
        }

        #endregion Private Methods
    }
}
