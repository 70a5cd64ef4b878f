/*
 * A 4x4 transform acting on row vectors (point * matrix), so Multiply(a, b) applies a first and
 * then b. Made from three axes it maps frame coordinates to model coordinates (its inverse maps
 * back); from one vector it is a translation; from one number a uniform scale.
 */
using System;

namespace LanmeNo.Geometry
{
    public class Matrix4
    {
        private readonly double[,] _m = new double[4, 4];

        private Matrix4()
        {
        }

        /// <summary>A frame whose rows are the given x, y and z axes, at the origin.</summary>
        public Matrix4(Vector4 xAxis, Vector4 yAxis, Vector4 zAxis)
        {
            SetRow(0, xAxis.X, xAxis.Y, xAxis.Z, 0);
            SetRow(1, yAxis.X, yAxis.Y, yAxis.Z, 0);
            SetRow(2, zAxis.X, zAxis.Y, zAxis.Z, 0);
            SetRow(3, 0, 0, 0, 1);
        }

        /// <summary>A translation by the given vector.</summary>
        public Matrix4(Vector4 origin)
        {
            SetRow(0, 1, 0, 0, 0);
            SetRow(1, 0, 1, 0, 0);
            SetRow(2, 0, 0, 1, 0);
            SetRow(3, origin.X, origin.Y, origin.Z, 1);
        }

        /// <summary>A uniform scale about the origin.</summary>
        public Matrix4(double scale)
        {
            SetRow(0, scale, 0, 0, 0);
            SetRow(1, 0, scale, 0, 0);
            SetRow(2, 0, 0, scale, 0);
            SetRow(3, 0, 0, 0, 1);
        }

        private void SetRow(int row, double a, double b, double c, double d)
        {
            _m[row, 0] = a;
            _m[row, 1] = b;
            _m[row, 2] = c;
            _m[row, 3] = d;
        }

        public static Matrix4 Multiply(Matrix4 left, Matrix4 right)
        {
            var result = new Matrix4();
            for (var i = 0; i < 4; i++)
                for (var j = 0; j < 4; j++)
                    for (var k = 0; k < 4; k++)
                        result._m[i, j] += left._m[i, k] * right._m[k, j];
            return result;
        }

        public Vector4 Transform(Vector4 point)
        {
            var v = new[] { point.X, point.Y, point.Z, point.W };
            var r = new double[4];
            for (var j = 0; j < 4; j++)
                for (var k = 0; k < 4; k++)
                    r[j] += v[k] * _m[k, j];
            return new Vector4(r[0], r[1], r[2], r[3]);
        }

        /// <summary>Gauss-Jordan inverse; throws for a singular matrix.</summary>
        public Matrix4 Inverse()
        {
            var a = (double[,])_m.Clone();
            var result = new Matrix4(1.0);
            var inv = result._m;
            for (var col = 0; col < 4; col++)
            {
                var pivot = col;
                for (var row = col + 1; row < 4; row++)
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                        pivot = row;
                if (Math.Abs(a[pivot, col]) < 1e-12)
                    throw new InvalidOperationException("Matrix is singular");
                for (var j = 0; j < 4; j++)
                {
                    (a[col, j], a[pivot, j]) = (a[pivot, j], a[col, j]);
                    (inv[col, j], inv[pivot, j]) = (inv[pivot, j], inv[col, j]);
                }
                var p = a[col, col];
                for (var j = 0; j < 4; j++)
                {
                    a[col, j] /= p;
                    inv[col, j] /= p;
                }
                for (var row = 0; row < 4; row++)
                {
                    if (row == col) continue;
                    var f = a[row, col];
                    for (var j = 0; j < 4; j++)
                    {
                        a[row, j] -= f * a[col, j];
                        inv[row, j] -= f * inv[col, j];
                    }
                }
            }
            return result;
        }
    }
}
