// Replacement for the viewer library's file format (stand-in): how values are written as text in a .bswx
// file and read back (invariant culture).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using AC.Shared.Geometry;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Text forms of attribute values, points, matrices and colours.
    /// </summary>
    internal static class BswxFormat
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// The type names written for the value types attributes use; other types are written by
        /// their full name and read back as text.
        /// </summary>
        private static readonly Dictionary<Type, string> TypeNames = new Dictionary<Type, string>
        {
            { typeof(string), "string" }, { typeof(int), "int" }, { typeof(bool), "bool" }, { typeof(double), "double" },
            { typeof(float), "float" }, { typeof(DateTime), "DateTime" }, { typeof(Length), "Length" }, { typeof(Area), "Area" },
            { typeof(Volume), "Volume" }, { typeof(Mass), "Mass" }, { typeof(Vector3), "Vector3" },
        };

        internal static string TypeName(Type type)
        {
            string name;
            return TypeNames.TryGetValue(type, out name) ? name : type.FullName;
        }

        internal static Type TypeFromName(string name)
        {
            Type type = TypeNames.Where(p => p.Value == name).Select(p => p.Key).FirstOrDefault();
            return type ?? Type.GetType(name ?? string.Empty) ?? typeof(string);
        }

        /// <summary>
        /// A value as text: numbers round-trip exactly, Length/Area/Volume/Mass as mm, mm², mm³ and
        /// kg, dates in ISO 8601 ("o"), vectors as "x y z".
        /// </summary>
        internal static string Value(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is double)
                return ((double)value).ToString("R", Invariant);
            if (value is float)
                return ((float)value).ToString("R", Invariant);
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is DateTime)
                return ((DateTime)value).ToString("o", Invariant);
            if (value is Length)
                return ((Length)value).Millimeters.ToString("R", Invariant);
            if (value is Area)
                return ((Area)value).MillimetersSquared.ToString("R", Invariant);
            if (value is Volume)
                return ((Volume)value).MillimetersCubed.ToString("R", Invariant);
            if (value is Mass)
                return ((Mass)value).Kilograms.ToString("R", Invariant);
            if (value is Vector3)
                return Point((Vector3)value);
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, Invariant) : value.ToString();
        }

        /// <summary>
        /// Reads a value written by Value under the type name <paramref name="typeName"/> ("null"
        /// gives null).
        /// </summary>
        internal static object Parse(string typeName, string text)
        {
            switch (typeName)
            {
                case "null": return null;
                case "int": return int.Parse(text, Invariant);
                case "bool": return text == "true";
                case "double": return double.Parse(text, Invariant);
                case "float": return float.Parse(text, Invariant);
                case "DateTime": return DateTime.Parse(text, Invariant, DateTimeStyles.RoundtripKind);
                case "Length": return (Length)double.Parse(text, Invariant);
                case "Area": return (Area)double.Parse(text, Invariant);
                case "Volume": return (Volume)double.Parse(text, Invariant);
                case "Mass": return (Mass)double.Parse(text, Invariant);
                case "Vector3": return ParsePoint(text);
                default: return text;
            }
        }

        /// <summary>
        /// A coordinate rounded to 6 decimals, without a negative zero.
        /// </summary>
        internal static string Number(double value)
        {
            double rounded = Math.Round(value, 6);
            return (rounded == 0.0 ? 0.0 : rounded).ToString("0.######", Invariant);
        }

        internal static string Point(Vector3 point)
        {
            return Number(point.X) + " " + Number(point.Y) + " " + Number(point.Z);
        }

        internal static double[] Numbers(string text)
        {
            return (text ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => double.Parse(t, Invariant)).ToArray();
        }

        internal static Vector3 ParsePoint(string text)
        {
            double[] n = Numbers(text);
            return new Vector3(n[0], n[1], n[2]);
        }

        /// <summary>
        /// The sixteen elements row by row.
        /// </summary>
        internal static string Matrix(Matrix4 matrix)
        {
            return string.Join(" ", Enumerable.Range(0, 16).Select(i => Number(matrix[i / 4, i % 4])));
        }

        internal static Matrix4 ParseMatrix(string text)
        {
            return text == null ? Matrix4.Identity : new Matrix4(Numbers(text));
        }

        internal static string Colour(Color colour)
        {
            return "#" + colour.ToArgb().ToString("X8", Invariant);
        }

        internal static Color ParseColour(string text)
        {
            return text == null ? Color.Empty : Color.FromArgb(int.Parse(text.TrimStart('#'), NumberStyles.HexNumber, Invariant));
        }
    }
}
