// Host: the Mall items of the shopping mall (balloons), toy store, arcade, playground and hair salon as prefabs
// registered for their item ids (PetsAreas.Prefab), placed by the Mall default save data (MallAreas.DefaultItems)
// instead of being built in the scene, so one moved into an area comes back from the save on the next load.
// Items standing above a scene's floor (which ends at y -1) sit in a stand: a static area on the "Area" layer,
// owned by the scene, that takes only that kind of item where it stands.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace TownHost.Town
{
    public static partial class MallAreas
    {
        /// <summary>Item ids (game + scene + item) of the items placed by the default save data.</summary>
        public const int BalloonId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.Balloon;
        public const int LetterCubeId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.LetterBox;
        /// <summary>The toy store's tube: the stacking tube (a red one) of the stacking tube stick.</summary>
        public const int TubeId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.StackingTubeRed;
        public const int StackingTubeStickId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.StackingTubeStick;
        public const int CoinId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.GameCoin;
        public const int TicketId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.GameTicket;
        public const int HammerId = (int)Games.Mall + (int)MallScenes.Arcade + (int)MallArcadeItems.Hammer;
        public const int TumblerId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.Tumbler;
        public const int EggId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.PetEgg01;
        public const int EggLidId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.PetEggTop01;
        public const int DrumstickId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.Drumstick;
        public const int JigsawPieceId = (int)Games.Mall + (int)MallScenes.PlayGround + (int)MallPlayGroundItems.RedDinosaurJigSaw01;
        public const int ScissorsId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.HairScissors;
        public const int CombId = (int)Games.Mall + (int)MallScenes.HairSalon + (int)MallHairSalonItems.HairComb;

        /// <summary>Where the arcade machine's ticket pool lies (off screen) and the place of its i-th ticket there.</summary>
        public static Vector3 TicketPoolPosition { get { return MoleMachinePosition + new Vector3(30f, 0f, 0f); } }
        public static Vector3 TicketPoolPlace(int i)
        {
            return TicketPoolPosition + new Vector3(i * 0.6f, 0f, 0f);
        }

        /// <summary>The prefabs of the items above, built with the areas' own builders.</summary>
        private static void RegisterSavedItems()
        {
            PetsAreas.Prefab(BalloonId, () => MakeBalloon(null, "Balloon", Vector3.zero, BalloonTypeEnum.Red, BalloonLevelEnum.Big));
            PetsAreas.Prefab(LetterCubeId, () => MakeLetterCube(null, ToyStoreLetterCube.LetterID.A, Vector3.zero));
            PetsAreas.Prefab(TubeId, () => MakeTube(null, Vector3.zero));
            PetsAreas.Prefab(StackingTubeStickId, () => MakeStackingTubeStick(null, Vector3.zero));
            PetsAreas.Prefab(CoinId, () => MakeDraggable<ItemDraggable>("Coin", Vector3.zero));
            PetsAreas.Prefab(TicketId, () => MakeTicket(null, Vector3.zero));
            PetsAreas.Prefab(HammerId, () => MakeHammer(null, Vector3.zero));
            PetsAreas.Prefab(TumblerId, () => MakeTumbler(null, Vector3.zero));
            PetsAreas.Prefab(EggId, () => MakeEgg(null, Vector3.zero, PetEggTypeEnum.Egg01));
            PetsAreas.Prefab(EggLidId, () => MakeEggLid(null, Vector3.zero, PetEggTypeEnum.Egg01));
            PetsAreas.Prefab(DrumstickId, () => MakeDraggable<MallPlayGroundDrumstickItem>("Drumstick", Vector3.zero));
            PetsAreas.Prefab(JigsawPieceId, () => MakeJigsawPiece(null, Vector3.zero, JigsawTypeEnum.RedDinosaur, 0));
            PetsAreas.Prefab(ScissorsId, () => MakeScissors(null, Vector3.zero));
            PetsAreas.Prefab(CombId, () => MakeComb(null, Vector3.zero));
        }

        /// <summary>A default item's setup: the letter cube's letter.</summary>
        private static System.Action<ItemDraggable> Letter(ToyStoreLetterCube.LetterID letter)
        {
            return item => item.Set("letter", letter);
        }

        /// <summary>A default item's setup: the balloon's colour.</summary>
        private static System.Action<ItemDraggable> BalloonColour(BalloonTypeEnum type)
        {
            return item => item.Set("balloonType", type);
        }

        /// <summary>A stand: a static area (owned by the scene) that holds the items of the types given where they stand.</summary>
        public static ActionAreaAttach MakeStand(GameObject place, string name, Vector3 position, Vector2 size, params System.Type[] types)
        {
            ActionAreaAttach stand = Area<ActionAreaAttach>(place, name, position, size);
            CorePurposes.AcceptTypes(stand, types);
            return stand;
        }

        /// <summary>
        /// Where a balloon holder's attach point lies (local): a big balloon's string end (its hand point) is 4 below
        /// it, and the table moves the balloon by the gap between its attach point and that end (0.5 lower to 0.1
        /// higher at random) from the holder's place: the balloon stands within 0.5 of where the holder is.
        /// </summary>
        public static readonly Vector3 BalloonHolderAttachLocal = new Vector3(0f, -3.8f, 0f);

        /// <summary>
        /// A balloon table (it holds big balloons by their string's end at its attach point; a big balloon takes no
        /// other area but a hand, the magic hat or a diving area). Its class is the assembly's own (internal):
        /// added by its type, as the editor does.
        /// </summary>
        public static ActionArea MakeBalloonTable(GameObject place, string name, Vector3 position, Vector2 size, Vector3 attachLocal)
        {
            GameObject tableObject = place.Child(name, position);
            tableObject.layer = LayerMask.NameToLayer("Area");
            tableObject.AddComponent<BoxCollider2D>().size = size;
            ActionArea table = TownEditor.Serialize((ActionArea)tableObject.AddComponent(typeof(MallFloor4BalloonItem).Assembly.GetType("DRATEREX.Town.Mall.Floor4BalloonTableArea")));
            CorePurposes.AcceptTypes(table, typeof(MallFloor4BalloonItem));
            table.Set("attachPoint", tableObject.Child("AttachPoint", attachLocal).transform).Set("isLeft", true);
            return table;
        }

        /// <summary>The toy store's tube (a stacking tube): its sorting group is off while it sits in the tube holder.</summary>
        public static ToyStoreTubeItem MakeTube(GameObject parent, Vector3 position)
        {
            ToyStoreTubeItem tube = MakeDraggable<ToyStoreTubeItem>("Tube", position, parent);
            tube.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
            return tube;
        }

        /// <summary>The packed stacking tube stick (packed and unpacked art).</summary>
        public static StackingTubeStick MakeStackingTubeStick(GameObject parent, Vector3 position)
        {
            StackingTubeStick stick = MakeDraggable<StackingTubeStick>("StackingTubeStick", position, parent);
            stick.Set("packedRender", stick.gameObject.Child("Packed").AddComponent<SVGImporter.SVGRenderer>())
                .Set("unpackedRender", stick.gameObject.Child("Unpacked").AddComponent<SVGImporter.SVGRenderer>());
            return stick;
        }

        /// <summary>The hair salon's scissors: a hair cutter with its two blades.</summary>
        public static ShoppingMallHairSalonScissors MakeScissors(GameObject parent, Vector3 position)
        {
            ShoppingMallHairSalonScissors scissors = MakeDraggable<ShoppingMallHairSalonScissors>("Scissors", position, parent);
            return scissors.Set("leftSide", scissors.gameObject.Child("LeftBlade").transform).Set("rightSide", scissors.gameObject.Child("RightBlade").transform);
        }

        /// <summary>The hair salon's comb with its comb effect.</summary>
        public static ShoppingMallHairSalonComb MakeComb(GameObject parent, Vector3 position)
        {
            ShoppingMallHairSalonComb comb = MakeDraggable<ShoppingMallHairSalonComb>("Comb", position, parent);
            return comb.Set("effect", TownEditor.Effect(comb.gameObject, "CombEffect", (SortedRendererController)comb.Get("sortedRendererController")));
        }
    }
}
