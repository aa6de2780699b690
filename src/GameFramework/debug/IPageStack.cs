/*
 * Stack of debug pages: push a page, pop the top page, or set the top page.
 */
using GameFramework.debug.control;

namespace GameFramework.debug
{
    public interface IPageStack
    {
        void SetTop(Page page);
        void Push(Page page);
        void Pop();
    }
}
