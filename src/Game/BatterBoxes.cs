using UnityEngine;

namespace Game
{
    /// <summary>
    /// The two batter's boxes beside home plate, laid out from the home plate transform: Forward
    /// points from the plate toward the pitcher and Right across it. A right-handed batter uses
    /// the left box, a left-handed one the right box.
    /// </summary>
    public class BatterBoxes
    {
        /// <summary>
        /// Half sizes of the area a batter may move in around his box position: x across the
        /// plate, y along Forward.
        /// </summary>
        public readonly Vector2 kExtents;

        /// <summary>
        /// The plate half width and the distance from the plate edge to a box centre are in inches
        /// in the field dimensions; the box width and length in feet.
        /// </summary>
        public BatterBoxes(Transform homePlate, FieldDimensionConstants fieldDimensions)
        {
            Vector3 forward = homePlate.forward;
            forward.y = 0.0f;
            Forward = forward.normalized;

            Vector3 right = homePlate.right;
            right.y = 0.0f;
            Right = right.normalized;

            FieldDimensionConstants.BatterBoxesConstants boxes = fieldDimensions.BatterBoxes;
            float sideOffset = (fieldDimensions.Bases.HomeWidth + boxes.DistanceToHome) * ConversionUtils.kInchToMeter;
            Vector3 center = homePlate.position + Forward * (boxes.VerticalOffset * ConversionUtils.kFootToMeter);

            LeftBoxPosition = center - Right * sideOffset;
            RightBoxPosition = center + Right * sideOffset;

            kExtents = new Vector2(boxes.Width * 0.5f, boxes.Length * 0.5f) * ConversionUtils.kFootToMeter;
        }

        public Vector3 Forward { get; private set; }

        public Vector3 Right { get; private set; }

        public Vector3 LeftBoxPosition { get; private set; }

        public Vector3 RightBoxPosition { get; private set; }
    }
}
