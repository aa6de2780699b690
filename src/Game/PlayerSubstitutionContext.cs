/*
 * Builds a player substitution screen as a MenuContext with a PlayerSubstitutionComponent, created
 * from the substitution type, and a PopContextComponent. The enter pairs form one chain: the menu,
 * then the substitution component, then the pop component. The leave pairs cover only the
 * substitution component with the menu, swapped from enter, and the pop component appears in no
 * leave pair.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class PlayerSubstitutionContext : MenuContext
    {
        #region Private Fields

        private PlayerSubstitutionComponent _playerSubstitutionComponent;
        private PopContextComponent _popContextComponent;

        #endregion

        #region Private Methods

        public PlayerSubstitutionContext(GFAsyncTaskMgr aAsyncTaskMgr,
                              string uiLayerName,
                              UIScreenID uiScreenId,
                              PlayerSubtitutionType substitutionType)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _playerSubstitutionComponent = new PlayerSubstitutionComponent(substitutionType);
            AddContextComponent(_playerSubstitutionComponent);

            _popContextComponent = new PopContextComponent();
            AddContextComponent(_popContextComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _playerSubstitutionComponent);

            // The pop component is the second argument here, which makes it the last link of the
            // enter chain.
            AddContextComponentDependency(GFContextAction.eEnter,
                                          _playerSubstitutionComponent,
                                          _popContextComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _playerSubstitutionComponent,
                                          MenuComponent);
        }

        #endregion Private Methods
    }
}
