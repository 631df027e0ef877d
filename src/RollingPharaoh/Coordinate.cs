using System;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A cell of the ground grid (also used as a plain int pair). Cells are CellSize units apart
    /// under the map root, so world positions follow the root's position, rotation and scale.
    /// </summary>
    [Serializable]
    public struct Coordinate
    {
        /// <summary>
        /// The block is one cell wide and two cells tall: PlayerRoll stands it at one step's
        /// length and lays it at 1.5 × RootScale, so a step is 3 × RootScale.
        /// </summary>
        public const float CellSize = 3f;

        public int x;
        public int y;

        public Coordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The cell nearest to a world point.
        /// </summary>
        public Coordinate(Vector3 position)
        {
            Transform root = SceneMap.RootTransform;
            Vector3 offset = position - root.position;
            float step = CellSize * SceneMap.RootScale;
            x = Mathf.RoundToInt(Vector3.Dot(offset, root.right) / step);
            y = Mathf.RoundToInt(Vector3.Dot(offset, root.forward) / step);
        }

        public static Coordinate zero
        {
            get { return new Coordinate(0, 0); }
        }

        public static Coordinate up
        {
            get { return new Coordinate(0, 1); }
        }

        public static Coordinate down
        {
            get { return new Coordinate(0, -1); }
        }

        public static Coordinate left
        {
            get { return new Coordinate(-1, 0); }
        }

        public static Coordinate right
        {
            get { return new Coordinate(1, 0); }
        }

        /// <summary>
        /// The centre of the cell on the ground, in world space.
        /// </summary>
        public Vector3 ToVector3()
        {
            return SceneMap.RootPosition + ToDirection();
        }

        /// <summary>
        /// This coordinate taken as a number of steps, in world space.
        /// </summary>
        public Vector3 ToDirection()
        {
            Transform root = SceneMap.RootTransform;
            return (root.right * x + root.forward * y) * (CellSize * SceneMap.RootScale);
        }

        /// <summary>
        /// One step apart along x or along y.
        /// </summary>
        public bool NeighbourWith(Coordinate other)
        {
            return Math.Abs(x - other.x) + Math.Abs(y - other.y) == 1;
        }

        /// <summary>
        /// The smaller x and the smaller y of the two.
        /// </summary>
        public static Coordinate Min(Coordinate a, Coordinate b)
        {
            return new Coordinate(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
        }

        /// <summary>
        /// The larger x and the larger y of the two.
        /// </summary>
        public static Coordinate Max(Coordinate a, Coordinate b)
        {
            return new Coordinate(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
        }

        public static int Dot(Coordinate a, Coordinate b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static Coordinate operator +(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.x + b.x, a.y + b.y);
        }

        public static Coordinate operator -(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(Coordinate a, Coordinate b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Coordinate a, Coordinate b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Coordinate && this == (Coordinate)obj;
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }

        public override string ToString()
        {
            return string.Format("({0},{1})", x, y);
        }
    }
}
