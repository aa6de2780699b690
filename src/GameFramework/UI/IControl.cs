/*
 * A UI control that adds position, size, a Rect, visibility and focus to the navigation handlers
 * of INavigatable, with Layout and Render as separate steps.
 */
using GameFramework.debug;
using UnityEngine;

namespace GameFramework.UI
{
    public interface IControl : INavigatable
    {
        void Layout();
        void Render();

        float X { get; set; }
        float Y { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        Rect Rect { get; }

        bool Visible { get; set; }
        bool HasFocus { get; set; }
    }
}
