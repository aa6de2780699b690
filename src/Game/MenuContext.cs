/*
 * Base class for the menu screens: every instance starts with a MenuComponent for the given UI
 * layer and screen id, plus a PopupFeedbackComponent. The popup feedback component is paired ahead
 * of the menu for enter and behind it for leave.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class MenuContext : GFContext
    {
        #region Public Methods

        public MenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr)
        {
            MenuComponent = new MenuComponent(uiLayerName, uiScreenId);
            AddContextComponent(MenuComponent);

            // Create popup user feedback component
            PopupUserFeedbackComponent = new PopupFeedbackComponent();
            AddContextComponent(PopupUserFeedbackComponent);

            // Subclass constructors run after this one, so both properties are already set when
            // they add their own pairs with MenuComponent.
            AddContextComponentDependency(GFContextAction.eEnter,
                                          PopupUserFeedbackComponent,
                                          MenuComponent);

            // The popup feedback pair is swapped for leave, the same pattern the subclasses follow
            // with their own components.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          PopupUserFeedbackComponent);
        }

        public MenuComponent MenuComponent { get; protected set; }

        public PopupFeedbackComponent PopupUserFeedbackComponent { get; protected set; }

        #endregion
    }
}
