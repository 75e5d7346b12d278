using UnityEngine;

namespace ProGrids
{
	public static class PGExtensions
	{
		/**
		 *	Returns true if a transform exists in this array.
		 */
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			// Linear scan that stops at the first match. A null array throws.
			for(int i = 0; i < t_arr.Length; i++)
				if(t_arr[i] == t) return true;

			return false;
		}

		/**
		 *	Sum all the values in a vector.  Returns V.x + V.y + V.z.
		 */
		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		/**
		 * Returns an approximation if this point is within the visibility bounds of a camera.
		 */
		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			Vector3 v = cam.WorldToViewportPoint(point);
			// x and y within 0..1 means on screen, and z >= 0 drops points behind the camera. Clip
			// planes are ignored.
			return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z >= 0;
		}
	}
}
