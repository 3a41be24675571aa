/*
 * Asset holding the SVG parts and tuning values for a single AnimalType. It supplies face graphics
 * by face type and body parts by part type, plus the default hair and the vertical offsets for
 * glasses, hat and mouth attach points. For child animals, the mud part uses a separate child
 * graphic.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using DRATEREX.Town;

namespace DRATEREX.Town.Core {
	[CreateAssetMenu]
	public class AnimalSVGs : ScriptableObject {
		[SerializeField]
		private AnimalType animalType;

		[SerializeField]
		private List<AnimalFace> face;
		[Space(10)]
		[SerializeField]
		private SVGImporter.SVGAsset head;
		[SerializeField]
		private AnimalHairType defaultHairType;
		[SerializeField]
		private SVGImporter.SVGAsset arm;
		[SerializeField]
		private SVGImporter.SVGAsset leg;
		[SerializeField]
		private SVGImporter.SVGAsset body;
		[SerializeField]
		private SVGImporter.SVGAsset mud;
		[SerializeField]
		private SVGImporter.SVGAsset childMud;
		[SerializeField]
		private bool isChild;
		[SerializeField]
		private float glassesOffset;
		[SerializeField]
		private float hatOffset;
		[SerializeField]
		private float mouthOffset;

		public AnimalType AnimalType {
			get { return this.animalType; }
		}

		public SVGImporter.SVGAsset GetFace(AnimalFaceType faceType) {
			// Takes the first entry with a matching type. Each face type requested must have an
			// entry; otherwise Find returns null and reading SVG throws.
			return this.face.Find(f => f.type == faceType).SVG;
		}

		/// <summary>
		/// Part types not handled by the switch return null.
		/// </summary>
		public SVGImporter.SVGAsset GetBodyPart(AnimalPartType partType) {
			SVGImporter.SVGAsset result = null;
			switch (partType) {
				case AnimalPartType.Body:
					result = this.body;
					break;
				case AnimalPartType.Arm:
					result = this.arm;
					break;
				case AnimalPartType.Head:
					result = this.head;
					break;
				case AnimalPartType.Leg:
					result = this.leg;
					break;
				case AnimalPartType.Mud:
					// Child animals get the child mud graphic, so one mud request covers both
					// sizes.
					result = this.isChild ? this.childMud : this.mud;
					break;
			}

			return result;
		}

		public AnimalHairType DefaultHairType {
			get { return this.defaultHairType; }
		}

		public bool IsChild {
			get { return this.isChild; }
		}

		public float GlassesOffset {
			get { return this.glassesOffset; }
		}

		public float HatOffset {
			get { return this.hatOffset; }
		}

		public float MouthOffset {
			get { return this.mouthOffset; }
		}

		[Serializable]
		public class AnimalFace {
			public AnimalFaceType type;
			public SVGImporter.SVGAsset SVG;
		}
	}
}
