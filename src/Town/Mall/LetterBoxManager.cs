/*
 * Holds the letter-cube SVGs as a ScriptableObject asset, loaded from the resource path on first
 * access and reused afterwards.
 */
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
	[CreateAssetMenu]
	public class LetterBoxManager : ScriptableObject
	{

		private static LetterBoxManager instance;
		public static LetterBoxManager Instance
		{
			get
			{
				if (instance == null)
				{

					instance = ResourceManager.GetObject<LetterBoxManager>("Managers/LetterBoxManager");
				}
				return instance;
			}
		}

		[SerializeField]
		private SVGAsset[] boxSVGs = null;

		/// <summary>
		/// The id indexes boxSVGs directly; ToyStoreLetterCube passes its LetterID value, so A
		/// reads element 0.
		/// </summary>
		public static SVGAsset GetVisual(int id)
		{
			return Instance.boxSVGs[id];
		}

	}
}
