/*
 * Decodes integer item ids made of a game block in the ten-thousands, a scene block in the
 * hundreds within it, and an item number in the last two digits. Per-game dictionaries map scene
 * ids to the enum type listing that scene's items. A lazily built top-level dictionary maps each
 * game id to its scene dictionary and its scene enum type. Names come from Enum.GetName on those
 * types. GetItemIDByGame goes the other way, listing every id of a game by adding each item enum
 * value to the game and scene offsets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core{

	public class ItemTypeHelper  {

		/// <summary>
		/// Pairs a game's scene dictionary with the enum type that names that game's scenes.
		/// </summary>
		private struct DictionaryData
		{
			public Dictionary<int, Type> dictionary;
			public Type keyType;

			public DictionaryData(Dictionary<int, Type> dic, Type type)
			{
				dictionary = dic;
				keyType = type;
			}
		}

		/// <summary>
		/// Built on first read of GameEnumDictionary rather than at type load.
		/// </summary>
		private static Dictionary<int, DictionaryData> _gameEnumDictionary = null;
		private static Dictionary<int, DictionaryData> GameEnumDictionary
		{
			get 
			{
				if(_gameEnumDictionary == null)
				{
					InitializeEnumDictionary();
				}
				return _gameEnumDictionary;
			}
		}

		/// <summary>
		/// The shared game (id 0) has no scene entries, so its ids never resolve to an item type
		/// and GetItemName returns an empty string for them.
		/// </summary>
		private static Dictionary<int, Type> _sharedEnumTypes = new Dictionary<int, Type>()
		{

		};

		private static Dictionary<int, Type> _streetSceneEnumTypes = new Dictionary<int, Type>()
		{
			{ 100, typeof(House1Items) },
			{ 200, typeof(House2Items) },
			{ 300, typeof(RestaurantItems) },
			{ 400, typeof(SupermarketItems) },
			{ 500, typeof(PostofficeItems) },
			{ 600, typeof(ParkItems) },
			{ 700, typeof(Street1Items) },
			{ 800, typeof(PoliceStationItems) },
			{ 900, typeof(SchoolItems) },
			{ 1000, typeof(ChineseNewYearItems) },
		};

		/// <summary>
		/// Entries are not in numeric order; lookups go by key, so order does not affect decoding.
		/// </summary>
		private static Dictionary<int, Type> _mallSceneEnumTypes = new Dictionary<int, Type>()
		{
			{ 100, typeof(MallShoppingMallItems) },
			{ 200, typeof(MallClothesStoreItems) },
			{ 400, typeof(MallHairSalonItems) },
			{ 300, typeof(MallToyStoreItems) },
			{ 500, typeof(MallPetStoreItems) },
			{ 600, typeof(MallCinemaItems) },
			{ 700, typeof(MallArcadeItems) },
			{ 800, typeof(MallPlayGroundItems) },
		};

		private static Dictionary<int, Type> _holidaySceneEnumTypes = new Dictionary<int, Type>()
		{
			{ 100, typeof(HolidayShipItems) },
			{ 200, typeof(HolidaySpaItems) },
			{ 300, typeof(HolidaySwimmingPoolItems) },
			{ 400, typeof(HolidayForestItems) },
			{ 500, typeof(HolidayBeachItems) },
			{ 600, typeof(HolidayDeepSeaItems) },
			{ 700, typeof(HolidayMountainItems) },
			{ 800, typeof(HolidayDesertItems) },
			{ 900, typeof(HolidayAtlantisItems) },
		};

		private static Dictionary<int, Type> _petsSceneEnumTypes = new Dictionary<int, Type>()
		{
			{ 100, typeof(PetsAmusementParkItems) },
			{ 400, typeof(PetsEnchantedCafeItems) },
			{ 500, typeof(PetsFairytaleRideItems) },
			{ 300, typeof(PetsFirstAidCenterItems) },
			{ 200, typeof(PetsPetResortItems) },
		};

		/// <summary>
		/// Game keys are multiples of 10000, matching what GetGameId produces.
		/// </summary>
		private static void InitializeEnumDictionary()
		{
			_gameEnumDictionary = new Dictionary<int, DictionaryData>();
			_gameEnumDictionary.Add(0, new DictionaryData(_sharedEnumTypes, typeof(SharedType)));
			_gameEnumDictionary.Add(10000, new DictionaryData(_streetSceneEnumTypes, typeof(StreetScenes)));
			_gameEnumDictionary.Add(20000, new DictionaryData(_mallSceneEnumTypes, typeof(MallScenes)));
			_gameEnumDictionary.Add(30000, new DictionaryData(_holidaySceneEnumTypes, typeof(HolidayScenes)));
			_gameEnumDictionary.Add(40000, new DictionaryData(_petsSceneEnumTypes, typeof(PetsScenes)));
		}

		public static int GetGameId(int id)
		{
			// Example: 20315 / 10000 truncates to 2, giving 20000.
			return id / 10000 * 10000;
		}

		public static int GetSceneId(int id)
		{
			// Example: 20315 % 10000 = 315, and 315 / 100 * 100 = 300, which the mall table maps
			// to MallToyStoreItems.
			return id % 10000 / 100 * 100;
		}

		public static int GetItemId(int id)
		{
			// Example: 20315 gives item 15; this layout allows item numbers 0 to 99 per scene.
			return id % 100;
		}

		public static Type GetSceneType(int id)
		{
			int gameId = GetGameId(id);
			
			Type sceneType = null;
			
			// Ids of an unknown game give a null scene type.
			if(GameEnumDictionary.ContainsKey(gameId))
			{
				sceneType = GameEnumDictionary[gameId].keyType;
			}

			return sceneType;
		}

		public static Type GetItemType(int id)
		{
			int gameId = GetGameId(id);
			int sceneId = GetSceneId(id);
			
			Type itemType = null;
			
			if(GameEnumDictionary.ContainsKey(gameId))
			{
				DictionaryData data = GameEnumDictionary[gameId];
				if(data.dictionary.ContainsKey(sceneId))
				{
					itemType = GameEnumDictionary[gameId].dictionary[sceneId];
				}
			}
			
			return itemType;
		}

		public static Games GetGame(int id)
		{
			return (Games)GetGameId (id);
		}

		public static string GetGameName(int id)
		{
			return GetGame(id).ToString();
		}

        public static string GetSceneName(int id)
		{
			int sceneId = GetSceneId(id);
			Type sceneType = GetSceneType(id);
            // Enum.GetName returns null when sceneId is not a defined value of the scene enum.
            return Enum.GetName(enumType: sceneType, value: sceneId);
        }

        public static string GetItemName(int id)
        {
			int itemId = GetItemId(id);
			Type itemType = GetItemType(id);
            // A scene with no item enum yields an empty string. An item number the enum does not
            // define yields null.
            return itemType != null ? Enum.GetName(enumType: itemType, value: itemId) : string.Empty;
        }

		public static List<int> GetItemIDByGame(Games game)
		{
			List<int> ids = new List<int>();
			Dictionary<int, Type> sceneTypes = new Dictionary<int, Type>();
			// Street, Mall and Holiday read their scene tables directly, while other games go
			// through GameEnumDictionary. An unknown game keeps the empty dictionary and returns
			// an empty list.
			if(game == Games.Street)
			{
				sceneTypes = _streetSceneEnumTypes;
			}
			else if(game == Games.Mall)
			{
				sceneTypes = _mallSceneEnumTypes;
			}
			else if(game == Games.Holiday)
			{
				sceneTypes = _holidaySceneEnumTypes;
			}
			else if(GameEnumDictionary.ContainsKey((int)game))
			{
				sceneTypes = GameEnumDictionary[(int)game].dictionary;
			}

			try
			{
				foreach(KeyValuePair<int, Type> pair in sceneTypes)
				{
					// Example: game 20000 plus scene key 300 plus item value 15 gives id 20315,
					// the reverse of the decoding above.
					int key = (int)game + pair.Key;
					foreach (var itemIndex in Enum.GetValues(pair.Value))
					{
						ids.Add(key + (int)itemIndex);
					}
				}
			}
			catch(Exception e)
			{
				// On any failure the error is logged and the ids collected so far are returned.
				UnityEngine.Debug.LogError("ItemTypeHelper: error when getting item id: " + e);
			}
			return ids;
		}
	}

}
