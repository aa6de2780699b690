/*
 * Builds the calendar menu context from a transition component, the base menu component, and a
 * CalendarComponent that receives the previous context id. The enter dependencies chain
 * transition, menu, calendar, and the leave dependencies chain them in reverse.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class CalendarContext : MenuContext
	{
		public CalendarContext(GFAsyncTaskMgr aAsyncTaskMgr,
		                          string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext)
		: base(aAsyncTaskMgr, uiLayerName, uiScreenId)
		{
			TransitionMainMenusComponent transitionComponent = new TransitionMainMenusComponent();
			AddContextComponent(transitionComponent);

			CalendarComponent eventWrapper = new CalendarComponent(prevContext);
			AddContextComponent(eventWrapper);

			AddContextComponentDependency(GFContextAction.eEnter, transitionComponent, MenuComponent);
			AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, eventWrapper);
			AddContextComponentDependency(GFContextAction.eLeave, eventWrapper, MenuComponent);
			AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, transitionComponent);
		}
	}
}
