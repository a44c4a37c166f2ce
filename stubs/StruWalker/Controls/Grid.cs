// Replacement for the viewer library's document model (stand-in): the grid of a model.
using System.Collections.Generic;
using AC.Shared.Geometry;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A model's grid: labelled lines and labelled levels (heights).
    /// </summary>
    public class Grid
    {
        /// <summary>
        /// Creates a grid with no lines or levels.
        /// </summary>
        public Grid()
        {
            Lines = new List<GridLine>();
            GridLevels = new Dictionary<string, double>();
        }

        /// <summary>
        /// The grid lines.
        /// </summary>
        public List<GridLine> Lines { get; set; }

        /// <summary>
        /// The levels: label to height (Z).
        /// </summary>
        public Dictionary<string, double> GridLevels { get; private set; }

        /// <summary>
        /// Adds a line labelled <paramref name="label"/> from <paramref name="start"/> to
        /// <paramref name="end"/>.
        /// </summary>
        public void AddGridLine(string label, Vector3 start, Vector3 end)
        {
            if (Lines == null)
                Lines = new List<GridLine>();
            Lines.Add(new GridLine(label, start, end));
        }
    }

    /// <summary>
    /// A labelled grid line. Two lines are equal when label and end points are equal.
    /// </summary>
    public class GridLine
    {
        /// <summary>
        /// Creates the line labelled <paramref name="label"/> from <paramref name="start"/> to
        /// <paramref name="end"/>.
        /// </summary>
        public GridLine(string label, Vector3 start, Vector3 end)
        {
            Label = label;
            Start = start;
            End = end;
        }

        internal string Label { get; private set; }

        internal Vector3 Start { get; private set; }

        internal Vector3 End { get; private set; }

        /// <summary>
        /// True for a grid line with the same label and end points.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as GridLine;
            return other != null && other.Label == Label && Same(other.Start, Start) && Same(other.End, End);
        }

        /// <summary>
        /// A hash of the label.
        /// </summary>
        public override int GetHashCode()
        {
            return Label == null ? 0 : Label.GetHashCode();
        }

        private static bool Same(Vector3 a, Vector3 b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }
    }
}
