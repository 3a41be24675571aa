/*
 * Holds a transform's world position and rotation and its local scale, and writes all three back
 * to a target on CopyTo.
 */
using UnityEngine;

namespace DRATEREX.Town.Street {
	public class TransformCopy {
		private Vector3 position;
		private Quaternion rotation;
		private Vector3 scale;

		public TransformCopy(Transform target) {
			position = target.position;
			rotation = target.rotation;
			scale = target.localScale;
		}

		public void CopyTo(Transform target) {
			target.position = position;
			target.rotation = rotation;
			target.localScale = scale;
		}
	}
}
