using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Wedge struct
    /// </summary>
    [Serializable]
    public class Wedge
    {
        [SerializeField]
        Vector2 _leftEdge;
        [SerializeField]
        Vector2 _rightEdge;
        [SerializeField]
        Vector2 _gameRightEdge;
        [SerializeField]
        Vector2 _gameLeftEdge;
        [SerializeField]
        bool _wasEdited;
        [SerializeField]
        List<eDefensePosition> _positions;

		/// <summary>
		/// Initializes a new instance of the <see cref="Game.Wedge"/> class.
		/// </summary>
		/// <param name="l">The left edge.</param>
		/// <param name="r">The right edge.</param>
        public Wedge(Vector2 l, Vector2 r)
        {
            _positions = new List<eDefensePosition>();
            _leftEdge = l;
            _rightEdge = r;
        }

		/// <summary>
		/// Gets or sets the left edge.
		/// </summary>
		/// <value>
		/// The left edge.
		/// </value>
        public Vector2 LeftEdge
        {
            get { return _leftEdge; }
            set { _leftEdge = value; }
        }

		/// <summary>
		/// Gets or sets the right edge.
		/// </summary>
		/// <value>
		/// The right edge.
		/// </value>
        public Vector2 RightEdge
        {
            get { return _rightEdge; }
            set { _rightEdge = value; }
        }

		/// <summary>
		/// Gets the left edge of the game.
		/// </summary>
		/// <value>
		/// The left edge of the game.
		/// </value>
        public Vector2 GameLeftEdge
        {
            get { return _gameLeftEdge; }
        }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Game.Wedge"/> was edited.
		/// </summary>
		/// <value>
		/// <c>true</c> if was edited; otherwise, <c>false</c>.
		/// </value>
        public bool WasEdited
        {
            get { return _wasEdited; }
            set { _wasEdited = value; }
        }

		/// <summary>
		/// Gets the positions.
		/// </summary>
		/// <value>
		/// The positions.
		/// </value>
        public List<eDefensePosition> Positions
        {
            get { return _positions; }
        }

		/// <summary>
		/// Compare this instance to the specified other.
		/// </summary>
		/// <returns>The equals.</returns>
		/// <param name="other">Other.</param>
		public bool Equals(Wedge other)
        {
            // Only the editor edges are compared; the game edges, the edited flag and the
            // positions are ignored.
            if (this._leftEdge != other.LeftEdge)
                return false;
            if (this._rightEdge != other.RightEdge)
                return false;
            return true;
        }
			
        /// <summary>
        /// Must be called after editing LeftEdge or RightEdge. Until then the game edges stay at
        /// their previous values, or zero, and InBetween then returns false because both dot
        /// products are 0.
        /// </summary>
        public void UpdateGameEdges()
        {
            _gameLeftEdge = ConvertEditorToField(_leftEdge).normalized;
            _gameRightEdge = ConvertEditorToField(_rightEdge).normalized;
        }

		/// <summary>
		/// Converts the editor to field.
		/// </summary>
		/// <returns>The editor to field.</returns>
		/// <param name="edge">Edge.</param>
        Vector2 ConvertEditorToField(Vector2 edge)
        {
            Vector2 eTemp = WedgeEditorContext.EditorToFieldVectorConversion(edge);
            // Swaps the axes of the converted vector; for example, (3, 5) becomes (5, 3).
            return new Vector2(eTemp.y, eTemp.x);
        }

        /// <summary>
        /// True only when the point lies strictly inside the angle from the left game edge to the
        /// right game edge. The point must also be in front of both edges, so a direction behind
        /// the wedge is rejected even if its cross-product signs match.
        /// </summary>
        public bool InBetween(Vector2 point)
        {
            float crossLeft = _gameLeftEdge.Cross(point);
            float crossRight = _gameRightEdge.Cross(point);
            float crossEdge = _gameLeftEdge.Cross(_gameRightEdge);
            float dotLeft = Vector2.Dot(point, _gameLeftEdge);
            float dotRight = Vector2.Dot(point, _gameRightEdge);

            // Mathf.Sign returns 1 for 0, so a point exactly on an edge counts as lying on the
            // positive side of that edge.
            if ((Mathf.Sign(crossEdge) == Mathf.Sign(crossLeft)) &&
                (Mathf.Sign(crossEdge) != Mathf.Sign(crossRight)) &&
                (dotLeft > 0f) && (dotRight > 0f))
                return true;
            return false;
        }

        /// <summary>
        /// Checks that both points are in front of both edges, then compares the signs of the start
        /// point against the left edge and the end point against the right edge, each relative to
        /// the wedge's own orientation.
        /// </summary>
        bool CrossOver(Vector2 startPos, Vector2 endPos)
        {
            bool inbetweenRays = Vector2.Dot(_gameLeftEdge, endPos) >= 0f &&
                                 Vector2.Dot(_gameRightEdge, endPos) >= 0f &&
                                 Vector2.Dot(_gameLeftEdge, startPos) >= 0f &&
                                 Vector2.Dot(_gameRightEdge, startPos) >= 0f;

            float clCrossA = _gameLeftEdge.Cross(startPos);
            float crClCrossB = endPos.Cross(_gameRightEdge);
            float crCrossClCrossCr = _gameLeftEdge.Cross(_gameRightEdge);
            return inbetweenRays &&
                   ((Mathf.Sign(crCrossClCrossCr) != Mathf.Sign(clCrossA)) && (Mathf.Sign(crCrossClCrossCr) != Mathf.Sign(crClCrossB)) ||
                   (Mathf.Sign(crCrossClCrossCr) == Mathf.Sign(clCrossA)) && (Mathf.Sign(crCrossClCrossCr) == Mathf.Sign(crClCrossB)));

        }
    }
}
