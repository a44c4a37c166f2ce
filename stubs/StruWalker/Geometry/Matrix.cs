// Replacement for the viewer library's geometry (AC.Shared.Geometry): 3x3 and 4x4 matrices.
using System;

namespace AC.Shared.Geometry
{
    /// <summary>
    /// A 3x3 matrix (the rotation and scale part of a Matrix4), applied to column vectors.
    /// </summary>
    public sealed class Matrix3
    {
        /// <summary>
        /// The nine elements, row by row.
        /// </summary>
        private readonly double[] mM;

        internal Matrix3(double[] rowMajor)
        {
            mM = rowMajor;
        }

        internal double this[int row, int column]
        {
            get { return mM[row * 3 + column]; }
        }

        /// <summary>
        /// The vector <paramref name="v"/> multiplied by the matrix (no translation).
        /// </summary>
        public static Vector3 operator *(Matrix3 m, Vector3 v)
        {
            double[] a = m.mM;
            return new Vector3(a[0] * v.X + a[1] * v.Y + a[2] * v.Z,
                               a[3] * v.X + a[4] * v.Y + a[5] * v.Z,
                               a[6] * v.X + a[7] * v.Y + a[8] * v.Z);
        }

        /// <summary>
        /// The inverse by the adjugate; false (and null) when the determinant is about zero.
        /// </summary>
        internal bool TryInvert(out Matrix3 inverse)
        {
            double[] a = mM;
            double c0 = a[4] * a[8] - a[5] * a[7];
            double c1 = a[5] * a[6] - a[3] * a[8];
            double c2 = a[3] * a[7] - a[4] * a[6];
            double det = a[0] * c0 + a[1] * c1 + a[2] * c2;
            if (Math.Abs(det) < 1e-12)
            {
                inverse = null;
                return false;
            }
            double f = 1.0 / det;
            inverse = new Matrix3(new[]
            {
                c0 * f, (a[2] * a[7] - a[1] * a[8]) * f, (a[1] * a[5] - a[2] * a[4]) * f,
                c1 * f, (a[0] * a[8] - a[2] * a[6]) * f, (a[2] * a[3] - a[0] * a[5]) * f,
                c2 * f, (a[1] * a[6] - a[0] * a[7]) * f, (a[0] * a[4] - a[1] * a[3]) * f,
            });
            return true;
        }
    }

    /// <summary>
    /// A 4x4 matrix applied to column vectors: <c>m * p</c> transforms the position p, and
    /// <c>(a * b) * p</c> equals <c>a * (b * p)</c>.
    /// </summary>
    public sealed class Matrix4
    {
        /// <summary>
        /// The sixteen elements, row by row; the translation is the last column.
        /// </summary>
        private readonly double[] mM;

        internal Matrix4(double[] rowMajor)
        {
            mM = rowMajor;
        }

        /// <summary>
        /// The identity matrix.
        /// </summary>
        public static Matrix4 Identity
        {
            get { return new Matrix4(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
        }

        /// <summary>
        /// The upper-left 3x3 part: the matrix without its translation, for transforming directions.
        /// </summary>
        public Matrix3 Matrix3
        {
            get { return new Matrix3(new[] { mM[0], mM[1], mM[2], mM[4], mM[5], mM[6], mM[8], mM[9], mM[10] }); }
        }

        internal double this[int row, int column]
        {
            get { return mM[row * 4 + column]; }
        }

        /// <summary>
        /// The general inverse (Gauss-Jordan elimination with partial pivoting). False, with null,
        /// when the matrix is singular.
        /// </summary>
        public bool GetInverse(out Matrix4 inverse)
        {
            var a = (double[])mM.Clone();
            var b = Identity.mM;
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 4; row++)
                {
                    if (Math.Abs(a[row * 4 + col]) > Math.Abs(a[pivot * 4 + col]))
                        pivot = row;
                }
                if (Math.Abs(a[pivot * 4 + col]) < 1e-12)
                {
                    inverse = null;
                    return false;
                }
                for (int k = 0; k < 4; k++)
                {
                    Swap(a, pivot * 4 + k, col * 4 + k);
                    Swap(b, pivot * 4 + k, col * 4 + k);
                }
                double f = 1.0 / a[col * 4 + col];
                for (int k = 0; k < 4; k++)
                {
                    a[col * 4 + k] *= f;
                    b[col * 4 + k] *= f;
                }
                for (int row = 0; row < 4; row++)
                {
                    double factor = a[row * 4 + col];
                    if (row == col || factor == 0.0)
                        continue;
                    for (int k = 0; k < 4; k++)
                    {
                        a[row * 4 + k] -= factor * a[col * 4 + k];
                        b[row * 4 + k] -= factor * b[col * 4 + k];
                    }
                }
            }
            inverse = new Matrix4(b);
            return true;
        }

        /// <summary>
        /// The inverse of an affine matrix [R t; 0 1]: [R⁻¹ −R⁻¹t; 0 1]. False, with null, when R is
        /// singular.
        /// </summary>
        public bool GetInverseAffine(out Matrix4 inverse)
        {
            Matrix3 r;
            if (!Matrix3.TryInvert(out r))
            {
                inverse = null;
                return false;
            }
            Vector3 t = -(r * new Vector3(mM[3], mM[7], mM[11]));
            inverse = new Matrix4(new[]
            {
                r[0, 0], r[0, 1], r[0, 2], t.X,
                r[1, 0], r[1, 1], r[1, 2], t.Y,
                r[2, 0], r[2, 1], r[2, 2], t.Z,
                0.0, 0.0, 0.0, 1.0,
            });
            return true;
        }

        /// <summary>
        /// The product a·b: applying it applies b first, then a.
        /// </summary>
        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            var m = new double[16];
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    double sum = 0.0;
                    for (int k = 0; k < 4; k++)
                        sum += a.mM[row * 4 + k] * b.mM[k * 4 + col];
                    m[row * 4 + col] = sum;
                }
            }
            return new Matrix4(m);
        }

        /// <summary>
        /// The position <paramref name="v"/> (w = 1) transformed by the matrix, divided by the
        /// resulting w when that is not 1.
        /// </summary>
        public static Vector3 operator *(Matrix4 m, Vector3 v)
        {
            double[] a = m.mM;
            double x = a[0] * v.X + a[1] * v.Y + a[2] * v.Z + a[3];
            double y = a[4] * v.X + a[5] * v.Y + a[6] * v.Z + a[7];
            double z = a[8] * v.X + a[9] * v.Y + a[10] * v.Z + a[11];
            double w = a[12] * v.X + a[13] * v.Y + a[14] * v.Z + a[15];
            return w == 1.0 || w == 0.0 ? new Vector3(x, y, z) : new Vector3(x / w, y / w, z / w);
        }

        private static void Swap(double[] values, int i, int j)
        {
            double t = values[i];
            values[i] = values[j];
            values[j] = t;
        }
    }
}
