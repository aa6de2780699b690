/*
 * Focus and directional input handlers; the four direction methods return a bool, unlike the focus
 * and enter methods.
 */
namespace GameFramework.debug
{
    public interface INavigatable
    {
        void OnFocus();
        void OnUnfocus();
        bool OnUp();
        bool OnDown();
        bool OnLeft();
        bool OnRight();
        void OnEnter();
    }
}
