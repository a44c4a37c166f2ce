// Replacement for the viewer library's unit types (AC.Shared.Utility): the unit system of a document and
// the Length, Area, Volume and Mass values that attributes are stored as.
using System;
using System.Globalization;

namespace AC.Shared.Utility
{
    /// <summary>
    /// The unit system a document shows its values in. METRIC is another name for Millimeters: a
    /// metric document shows lengths in millimetres.
    /// </summary>
    public enum UnitsOfMeasurement
    {
        Millimeters = 0,
        Inches = 1,
        METRIC = Millimeters,
    }

    /// <summary>
    /// A length, held in millimetres.
    /// </summary>
    public struct Length
    {
        private const double MillimetersPerInch = 25.4;
        private readonly double mMillimeters;

        private Length(double millimeters)
        {
            mMillimeters = millimeters;
        }

        /// <summary>
        /// The length 0.
        /// </summary>
        public static Length Zero
        {
            get { return new Length(0.0); }
        }

        /// <summary>
        /// The length in millimetres.
        /// </summary>
        public double Millimeters
        {
            get { return mMillimeters; }
        }

        /// <summary>
        /// Splits the length into feet, inches and a fraction of an inch in steps of
        /// 1/<paramref name="maxDenominator"/> (rounded to the nearest step, not reduced). The parts are
        /// of the absolute value; <paramref name="isNegative"/> gives the sign.
        /// </summary>
        public void GetFeetAndInches(out bool isNegative, out int feet, out int inches, out int fractionNumerator, int maxDenominator)
        {
            if (maxDenominator < 1)
                throw new ArgumentOutOfRangeException("maxDenominator");
            isNegative = mMillimeters < 0.0;
            long steps = (long)Math.Round(Math.Abs(mMillimeters) / MillimetersPerInch * maxDenominator);
            long wholeInches = steps / maxDenominator;
            fractionNumerator = (int)(steps % maxDenominator);
            feet = (int)(wholeInches / 12);
            inches = (int)(wholeInches % 12);
        }

        /// <summary>
        /// Formats the length in <paramref name="units"/>: millimetres as a plain number with up to
        /// three decimals ("20", "12.7"), inches as whole inches and a reduced sixteenth fraction with
        /// an inch mark ("3/4\"", "1 1/4\"", "2\"").
        /// </summary>
        public string ToString(UnitsOfMeasurement units)
        {
            if (units != UnitsOfMeasurement.Inches)
                return mMillimeters.ToString("0.###", CultureInfo.InvariantCulture);

            bool isNegative;
            int feet, inches, numerator;
            int denominator = 16;
            GetFeetAndInches(out isNegative, out feet, out inches, out numerator, denominator);
            int wholeInches = feet * 12 + inches;
            while (numerator != 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }
            string text;
            if (numerator == 0)
                text = wholeInches.ToString(CultureInfo.InvariantCulture);
            else if (wholeInches == 0)
                text = numerator + "/" + denominator;
            else
                text = wholeInches + " " + numerator + "/" + denominator;
            return (isNegative && (wholeInches != 0 || numerator != 0) ? "-" : string.Empty) + text + "\"";
        }

        /// <summary>
        /// A length of <paramref name="millimeters"/> millimetres.
        /// </summary>
        public static implicit operator Length(double millimeters)
        {
            return new Length(millimeters);
        }

        /// <summary>
        /// The length in millimetres.
        /// </summary>
        public static explicit operator double(Length length)
        {
            return length.mMillimeters;
        }
    }

    /// <summary>
    /// An area, held in square millimetres.
    /// </summary>
    public struct Area
    {
        private readonly double mMillimetersSquared;

        private Area(double millimetersSquared)
        {
            mMillimetersSquared = millimetersSquared;
        }

        /// <summary>
        /// The area in square millimetres.
        /// </summary>
        public double MillimetersSquared
        {
            get { return mMillimetersSquared; }
        }

        /// <summary>
        /// An area of <paramref name="millimetersSquared"/> square millimetres.
        /// </summary>
        public static implicit operator Area(double millimetersSquared)
        {
            return new Area(millimetersSquared);
        }

        /// <summary>
        /// The area in square millimetres.
        /// </summary>
        public static explicit operator double(Area area)
        {
            return area.mMillimetersSquared;
        }
    }

    /// <summary>
    /// A volume, held in cubic millimetres.
    /// </summary>
    public struct Volume
    {
        private readonly double mMillimetersCubed;

        private Volume(double millimetersCubed)
        {
            mMillimetersCubed = millimetersCubed;
        }

        /// <summary>
        /// The volume in cubic millimetres.
        /// </summary>
        public double MillimetersCubed
        {
            get { return mMillimetersCubed; }
        }

        /// <summary>
        /// A volume of <paramref name="millimetersCubed"/> cubic millimetres.
        /// </summary>
        public static implicit operator Volume(double millimetersCubed)
        {
            return new Volume(millimetersCubed);
        }

        /// <summary>
        /// The volume in cubic millimetres.
        /// </summary>
        public static explicit operator double(Volume volume)
        {
            return volume.mMillimetersCubed;
        }
    }

    /// <summary>
    /// A mass, held in kilograms.
    /// </summary>
    public struct Mass
    {
        private readonly double mKilograms;

        private Mass(double kilograms)
        {
            mKilograms = kilograms;
        }

        /// <summary>
        /// The mass in kilograms.
        /// </summary>
        public double Kilograms
        {
            get { return mKilograms; }
        }

        /// <summary>
        /// A mass of <paramref name="kilograms"/> kilograms.
        /// </summary>
        public static implicit operator Mass(double kilograms)
        {
            return new Mass(kilograms);
        }

        /// <summary>
        /// The mass in kilograms.
        /// </summary>
        public static explicit operator double(Mass mass)
        {
            return mass.mKilograms;
        }
    }
}
