namespace GameFramework.UI {
	using System;
	using UnityEngine;

	/// <summary>
	/// Base of the IMGUI debug controls: a rectangle that can be laid out, drawn while visible,
	/// focused and navigated. A control is visible once built; the navigation handlers consume
	/// nothing unless a subclass says so.
	/// </summary>
	public abstract class BaseControl : IControl, IDisposable {
		public BaseControl( float x, float y, float width, float height ) {
			X = x;
			Y = y;
			Width = width;
			Height = height;
			Visible = true;
		}

		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }

		public Rect Rect {
			get {
				return new Rect( X, Y, Width, Height );
			}
		}

		public bool Visible { get; set; }
		public bool HasFocus { get; set; }

		/// <summary>
		/// Sizes the control; the base keeps the size it was given.
		/// </summary>
		public virtual void Layout() {
		}

		/// <summary>
		/// Draws the control if it is visible.
		/// </summary>
		public void Render() {
			if ( Visible ) {
				DoRender();
			}
		}

		protected abstract void DoRender();

		public virtual void Dispose() {
		}

		public virtual void OnFocus() {
			HasFocus = true;
		}

		public virtual void OnUnfocus() {
			HasFocus = false;
		}

		public virtual bool OnUp() {
			return false;
		}

		public virtual bool OnDown() {
			return false;
		}

		public virtual bool OnLeft() {
			return false;
		}

		public virtual bool OnRight() {
			return false;
		}

		public virtual void OnEnter() {
		}
	}
}
