// Plain stand-in for the Unity engine (no Unity here): Matrix4x4, a 4x4 transform matrix (column vectors, mRowColumn).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		// Translation, rotation and scale: scales first, then rotates, then moves.
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 right = q * Vector3.right, up = q * Vector3.up, forward = q * Vector3.forward;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = right.x * s.x; m.m01 = up.x * s.y; m.m02 = forward.x * s.z; m.m03 = pos.x;
			m.m10 = right.y * s.x; m.m11 = up.y * s.y; m.m12 = forward.y * s.z; m.m13 = pos.y;
			m.m20 = right.z * s.x; m.m21 = up.z * s.y; m.m22 = forward.z * s.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		/// <summary>
		/// Private here, unlike Unity's public indexer: a negative index, or one past the last
		/// element, reads or writes m33, and row 0, column 5 reaches m11, where Unity throws
		/// IndexOutOfRangeException.
		/// </summary>
		float this [int row, int column]
		{
			get
			{
				switch (row * 4 + column) {
				case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
				case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
				case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
				case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
				}
			}
			set
			{
				switch (row * 4 + column) {
				case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
				case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
				case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
				case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; default: m33 = value; break;
				}
			}
		}

		public static Matrix4x4 operator * (Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
			return m;
		}

		// Transforms a point with the full matrix, dividing by w.
		public Vector3 MultiplyPoint (Vector3 v)
		{
			Vector3 p = MultiplyPoint3x4(v);
			float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
			w = 1f / w;
			return new Vector3(p.x * w, p.y * w, p.z * w);
		}

		// Transforms a point by an affine matrix (the bottom row is ignored).
		public Vector3 MultiplyPoint3x4 (Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		// The inverse matrix (Gauss-Jordan); a singular matrix gives the zero matrix.
		public Matrix4x4 inverse
		{
			get
			{
				Matrix4x4 a = this, inv = identity;
				for (int c = 0; c < 4; c++) {
					int pivot = c;
					for (int r = c + 1; r < 4; r++)
						if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
							pivot = r;
					if (a[pivot, c] == 0f)
						return new Matrix4x4();
					for (int k = 0; k < 4; k++) {
						float t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t;
						t = inv[c, k]; inv[c, k] = inv[pivot, k]; inv[pivot, k] = t;
					}
					float d = 1f / a[c, c];
					for (int k = 0; k < 4; k++) {
						a[c, k] *= d;
						inv[c, k] *= d;
					}
					for (int r = 0; r < 4; r++) {
						if (r == c)
							continue;
						float f = a[r, c];
						for (int k = 0; k < 4; k++) {
							a[r, k] -= f * a[c, k];
							inv[r, k] -= f * inv[c, k];
						}
					}
				}
				return inv;
			}
		}
	}
}
