/*
 * Holds a labelled 2D point as an immutable value and derives new points from it by mirroring or
 * rescaling the coordinates, with each result keeping the same label.
 */
using UnityEngine;

namespace ACT.TrailMaking
{
    public readonly struct Circle
    {
        public readonly string label;
        public readonly Vector2 position;

        public Circle(string label, Vector2 position)
        {
            this.label = label;
            this.position = position;
        }

        /// <summary>
        /// Mirrors across 0.5, so x 0.2 becomes 0.8.
        /// </summary>
        public Circle InvertedX => new Circle(label, new Vector2(1 - position.x, position.y));
        public Circle InvertedY => new Circle(label, new Vector2(position.x, 1 - position.y));
        public Circle InvertedXY => new Circle(label, new Vector2(1 - position.x, 1 - position.y));

        /// <summary>
        /// Maps a point into the frame of a box with the given offset and size: x 0.6 with offset
        /// 0.2 and size 0.8 gives 0.5.
        /// </summary>
        public Circle Rescaled(float offsetX, float sizeX, float offsetY, float sizeY) =>
                new Circle(label, new Vector2((position.x - offsetX) / sizeX, (position.y - offsetY) / sizeY));
    }
}
