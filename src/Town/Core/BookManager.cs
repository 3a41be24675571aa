/*
 * Lazily loads a ScriptableObject asset from a resource path the first time it is accessed.
 * Callers use it to look up the pair of SVG images configured for a book type: one for its normal
 * look and one for when it is held in hand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
	#region Book Manager

	[CreateAssetMenu()]
	public class BookManager : ScriptableObject
	{
		private const string location = "Managers/BookManager";

		private static BookManager instance;

		[Serializable]
		public struct BookItemData
		{
			public BookItemTypes bookType;
			public SVGImporter.SVGAsset svgNormal;
			public SVGImporter.SVGAsset svgInHand;
		}

		[SerializeField]
		List<BookItemData> listBookItemData = new List<BookItemData>();

		public static BookManager Instance
		{
			get
			{
				// The first access loads the asset, and later calls reuse the cached static
				// reference.
				if (BookManager.instance == null) BookManager.instance = ResourceManager.GetObject<BookManager>(BookManager.location);
				return instance;
			}
		}

		public static BookItemData GetBookItemData(BookItemTypes bookType)
		{
			// Find returns the first entry with a matching type; if no entry matches, it returns a
			// default struct whose SVG fields are null.
			return Instance.listBookItemData.Find(data => data.bookType == bookType);
		}
	}
	#endregion
}
