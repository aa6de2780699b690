/*
 * Builds the choose-pitcher menu context from a transition component, the base menu component, and
 * a ChoosePitcherComponent given the previous context id. The enter dependencies chain transition,
 * menu, pitcher, and the leave dependencies run the other way. The pitcher component is kept in a
 * protected field for derived contexts.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class ChoosePitcherContext : MenuContext
	{
		protected ChoosePitcherComponent _modifyLineupComponent;

		public ChoosePitcherContext(GFAsyncTaskMgr aAsyncTaskMgr,
								  string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext)
		: base(aAsyncTaskMgr, uiLayerName, uiScreenId)
		{
			TransitionMainMenusComponent transitionComponent = new TransitionMainMenusComponent();
			AddContextComponent(transitionComponent);

			_modifyLineupComponent = new ChoosePitcherComponent(prevContext);
			AddContextComponent(_modifyLineupComponent);

			AddContextComponentDependency(GFContextAction.eEnter, transitionComponent, MenuComponent);
			AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _modifyLineupComponent);
			AddContextComponentDependency(GFContextAction.eLeave, _modifyLineupComponent, MenuComponent);
			AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, transitionComponent);
		}
	}
}
