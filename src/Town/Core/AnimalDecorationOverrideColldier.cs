/*
 * Serializable index, size and offset for an overriding collider.
 */
using System;
using UnityEngine;
namespace DRATEREX.Town.Core{
	[Serializable]
	public class AnimalDecorationOverrideColldier{
		public int Index;
		public Vector2 Size;
		public Vector2 Offset;
	}
}
