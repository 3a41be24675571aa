// Host: the first-aid centre's furniture and diagnostics (PetsAreas, a partial class): the lift chair and the lift bed
// (slots whose touch areas are wired to their OnTouch methods as the inspector would), the monitor over the bed, the
// CT machine (patient stand slot, printer with its film, a touch prints a film of the patient's kind), the wheel chair
// (an item a patient sits in), the medicine chest (an item whose lid in its cover slot closes its item area), the fish
// bones frame (filled with its three bones it throws out the toy hidden in it), the organ model (organ slots with
// covers), the breathing and sound machines (a head on a rope dragged through an invisible drag target) and the astral
// lamp (its arm follows a drag target). Items are placed by the Pets default save data.
using System;
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using ZenvoRix;

namespace TownHost.Town
{
    public static partial class PetsAreas
    {
        #region First-aid layout (world points; see PetsAreas' layout)
        public static Vector3 LiftChairPosition => new Vector3(-4f, 2.5f, 0f);
        public static Vector3 LiftBedPosition => new Vector3(-1.5f, 2.5f, 0f);
        public static Vector3 CTStandPosition => new Vector3(1f, 3.2f, 0f);
        public static Vector3 CTPrinterPosition => new Vector3(3f, 3.2f, 0f);
        public static Vector3 FishBonesFramePosition => new Vector3(-3f, 0.5f, 0f);
        public static Vector3 FishBonesJumpOutPoint => new Vector3(-3f, -1.5f, 0f);
        public static Vector3 AstralLampPosition => new Vector3(-3f, 4.8f, 0f);
        #endregion

        public static int CTFilmId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.CTFilm);
        public static int WheelChairId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.WheelChair);
        public static int MedicineChestId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.MedicineChest);
        public static int MedicineChestCoverId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.MedicineChestCover);
        public static int BreathingMachineId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.BreathingMachine);
        public static int SoundMachineId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.SoundMachine);
        public static int FishBonesHeadId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.FishBonesHead);
        public static int FishBonesRibId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.FishBonesRib);
        public static int FishBonesSpineId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.FishBonesSpine);
        public static int BoneToyId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.BoneToy);
        public static int OrganModelId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.OrganModel);
        public static int CerebrumId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.Cerebrum);
        public static int HeartId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.Heart);
        public static int LungsId => Id(PetsScenes.FirstAidCenter, (int)PetsFirstAidCenterItems.Lungs);

        /// <summary>The first-aid centre's furniture and CT machine, static objects in the floor (called by the place's builder).</summary>
        private static void BuildFirstAidFurniture(GameObject floor, GameObject holder)
        {
            // Their sounds are not bundled (the log names each one played).
            LiftChairParts chair = LiftChair(floor, LiftChairPosition);
            LiftBedParts bed = LiftBed(floor, LiftBedPosition);
            CTMachineParts ct = CTMachine(floor, CTStandPosition, CTPrinterPosition);
            FishBonesParts bones = FishBones(floor, FishBonesFramePosition, floor.GetComponent<ActionAreaAttach>(), FishBonesJumpOutPoint,
                                             Registered(BoneToyId), Registered(FishBonesHeadId), Registered(FishBonesRibId), Registered(FishBonesSpineId));
            AstralLampParts lamp = AstralLamp(holder, AstralLampPosition);
            Initialize(holder, chair.Tap, bed.HeadTap, bed.BodyTap, bed.FootTap, bed.Screen, ct.Tap, lamp.Target, lamp.Lamp, lamp.Tap);
        }

        /// <summary>The first-aid items' prefabs (called by RegisterItems); the chest's cover slot takes the registered lid.</summary>
        private static void RegisterFirstAidItems()
        {
            Prefab(CTFilmId, () => CTFilm(null, Vector3.zero));
            Prefab(WheelChairId, () => WheelChair(null, Vector3.zero).Chair);
            Prefab(MedicineChestCoverId, () => MedicineChestCover(null, Vector3.zero));
            Prefab(MedicineChestId, () => MedicineChest(null, Vector3.zero, Registered(MedicineChestCoverId)).Chest);
            foreach (int id in new[] { FishBonesHeadId, FishBonesRibId, FishBonesSpineId, BoneToyId, CerebrumId, HeartId, LungsId })
            {
                string name = ((PetsFirstAidCenterItems)(id - Id(PetsScenes.FirstAidCenter, 0))).ToString();
                Prefab(id, () => PlainItem(name, null, Vector3.zero));
            }
            Prefab(BreathingMachineId, () => Machine<FirstAidCenterBreathingMachine, FirstAidCenterBreathMachineHead>("BreathingMachine", null, Vector3.zero, 0.8f).Machine);
            Prefab(SoundMachineId, () => Machine<FirstAidCenterSoundMachine, FirstAidCenterSoundMachineHead>("SoundMachine", null, Vector3.zero, -0.8f).Machine);
            Prefab(OrganModelId, () => OrganModel(null, Vector3.zero, Registered(CerebrumId), Registered(HeartId), Registered(LungsId)).Model);
        }

        /// <summary>The registered prefab of an item id (an area's accepted item, as the inspector links the prefab).</summary>
        private static ItemDraggable Registered(int itemId)
        {
            return Resources.Load<GameObject>(TownPrefabs.ItemPath(itemId)).GetComponent<ItemDraggable>();
        }

        /// <summary>A tap box (not on the area layer, so the camera's touches hit it) whose tap calls the action, linked as in the inspector.</summary>
        private static ObjectTappable AidTap(GameObject go, Vector2 size, Action onTap)
        {
            ObjectTappable tap = CorePurposes.Tappable<ObjectTappable>(go, size);
            tap.Set("sortingRenderer", go.AddComponent<SpriteRenderer>());
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)tap.Get("TouchAndReleaseAction"), h => onTap());
            return tap;
        }

        /// <summary>A static object in a parent (the floor) owning the areas given, so what they hold is saved with the scene.</summary>
        private static SaveableObjectStatic AidOwner(GameObject parent, string name, string staticId, Vector3 position, params ActionArea[] areas)
        {
            SaveableObjectStatic owner = StaticId(Make<SaveableObjectStatic>(name, parent), staticId);
            owner.transform.position = position;
            foreach (ActionArea area in areas) area.transform.SetParent(owner.transform, true);
            owner.Set("ownedAreas", new List<ActionArea>(areas));
            return owner;
        }

        public sealed class LiftChairParts
        {
            public SaveableObjectStatic Owner;
            public FirstAidCenterLiftChairSlot Slot;
            public ObjectTappable Tap;
            public Transform Up, Down;
        }

        /// <summary>
        /// The lift chair: a 1.2 square seat slot standing at its up point (its down point 0.5 lower), with a 1 x 1 touch
        /// box on it whose tap calls the slot's OnTouch (the first lowers it, the next raises it).
        /// </summary>
        public static LiftChairParts LiftChair(GameObject parent, Vector3 position)
        {
            LiftChairParts parts = new LiftChairParts();
            parts.Slot = Area<FirstAidCenterLiftChairSlot>("LiftChairSlot", null, position, new Vector2(1.2f, 1.2f));
            parts.Owner = AidOwner(parent, "LiftChair", "S-LIFTCHAIR", position, parts.Slot);
            parts.Up = parts.Owner.gameObject.Child("UpPoint").transform;
            parts.Up.position = position;
            parts.Down = parts.Owner.gameObject.Child("DownPoint").transform;
            parts.Down.position = position + new Vector3(0f, -0.5f, 0f);
            parts.Slot.Set("upPoint", parts.Up).Set("downPoint", parts.Down);
            GameObject tapObject = parts.Slot.gameObject.Child("Touch");
            tapObject.transform.position = position;
            FirstAidCenterLiftChairSlot slot = parts.Slot;
            parts.Tap = AidTap(tapObject, new Vector2(1f, 1f), () => slot.OnTouch());
            return parts;
        }

        public sealed class LiftBedParts
        {
            public SaveableObjectStatic Owner;
            public FirstAidCenterLiftBed Bed;
            public StreetSVGAnimator Head, Foot;
            public ObjectTappable HeadTap, BodyTap, FootTap;
            public GameObject FootClosed, FootOpened;
            public Transform Up, Down, ItemParent;
            public FirstAidCenterScreen Screen;
            public GameObject AnimalPic, PetPic;
            public Transform CirclePivot;
        }

        /// <summary>
        /// The lift bed: a 2 x 0.8 slot at its down point (its up point 0.5 higher) whose patient lies on a tilting
        /// part; touch boxes (0.6 squares) on its head end (0.7 left), its body (centre) and its foot end (0.7 right)
        /// wired to OnHeadAreaTouch, OnBodyAreaTouch and OnFootAreaTouch; head and foot animations (two frames, one
        /// run); and the monitor 1.3 above it, which shows the patient's picture and runs while someone lies on the bed.
        /// </summary>
        public static LiftBedParts LiftBed(GameObject parent, Vector3 position)
        {
            LiftBedParts parts = new LiftBedParts();
            FirstAidCenterLiftBed bed = Area<FirstAidCenterLiftBed>("LiftBedSlot", null, position, new Vector2(2f, 0.8f));
            parts.Bed = bed;
            parts.Owner = AidOwner(parent, "LiftBed", "S-LIFTBED", position, bed);
            GameObject go = bed.gameObject;
            parts.Up = parts.Owner.gameObject.Child("UpPoint").transform;
            parts.Up.position = position + new Vector3(0f, 0.5f, 0f);
            parts.Down = parts.Owner.gameObject.Child("DownPoint").transform;
            parts.Down.position = position;
            parts.ItemParent = go.Child("Patient").transform;
            parts.ItemParent.position = position;
            parts.Head = StreetPurposes.Frames(go.Child("Head"), "BedHead", 2);
            parts.Foot = StreetPurposes.Frames(go.Child("Foot"), "BedFoot", 2);
            // Both ends start lowered.
            parts.Head.direction = false;
            parts.Foot.direction = false;
            parts.FootClosed = go.Child("FootTapClosed");
            parts.FootOpened = go.Child("FootTapOpened");
            parts.FootOpened.SetActive(false);
            bed.Set("slotAttachPoint", parts.ItemParent).Set("itemParent", parts.ItemParent)
               .Set("headAnimator", parts.Head).Set("footAnimator", parts.Foot)
               .Set("upPoint", parts.Up).Set("downPoint", parts.Down)
               .Set("footTapAreaClosed", parts.FootClosed).Set("footTapAreaOpened", parts.FootOpened)
               .Set("headSoundPoint", parts.Head.transform).Set("bodySoundPoint", go.transform).Set("footSoundPoint", parts.Foot.transform);
            parts.HeadTap = AidTap(TapChild(go, "HeadTouch", position + new Vector3(-0.7f, 0f, 0f)), new Vector2(0.6f, 0.6f), bed.OnHeadAreaTouch);
            parts.BodyTap = AidTap(TapChild(go, "BodyTouch", position), new Vector2(0.6f, 0.6f), bed.OnBodyAreaTouch);
            parts.FootTap = AidTap(TapChild(go, "FootTouch", position + new Vector3(0.7f, 0f, 0f)), new Vector2(0.6f, 0.6f), bed.OnFootAreaTouch);

            GameObject monitor = parts.Owner.gameObject.Child("Monitor");
            monitor.transform.position = position + new Vector3(0f, 1.3f, 0f);
            parts.Screen = Make<FirstAidCenterScreen>("Screen", monitor);
            parts.AnimalPic = monitor.Child("AnimalPic");
            parts.AnimalPic.SetActive(false);
            parts.PetPic = monitor.Child("PetPic");
            parts.PetPic.SetActive(false);
            parts.CirclePivot = monitor.Child("Circle").transform;
            StreetSVGAnimator heartbeat = StreetPurposes.Frames(monitor.Child("Heartbeat"), "MonitorHeartbeat", 2);
            heartbeat.wrapMode = DRATEREX.Town.Core.WrapMode.LOOP;
            heartbeat.loops = -1;
            parts.Screen.Set("bedSlot", bed).Set("animalPic", parts.AnimalPic).Set("petPic", parts.PetPic)
                 .Set("circlePivot", parts.CirclePivot).Set("animatorList", new List<StreetSVGAnimator> { heartbeat });
            return parts;
        }

        private static GameObject TapChild(GameObject parent, string name, Vector3 position)
        {
            GameObject go = parent.Child(name);
            go.transform.position = position;
            return go;
        }

        public sealed class CTMachineParts
        {
            public SaveableObjectStatic Owner;
            public FirstAidCenterCTMachinePrinter Printer;
            public ActionAreaAttachSlot Stand;
            public ObjectTappable Tap;
            public GameObject ScreenOn, ButtonOn, RedNotice;
            public StreetSVGAnimator AnimalAnimator, PetAnimator;
            public EffectController FailEffect;
        }

        /// <summary>
        /// The CT machine (static "CTMachine", its first area the printer so the default save puts a film in it): the
        /// patient's stand slot (1.2 square), the printer (1 x 1, it takes films, hidden inside) with a touch box on it
        /// wired to OnTouch; a touch prints the film for the patient's kind, sliding it from the printer down one unit
        /// and letting it go. Its screen, scan line, button light, fail notice and the animal and pet scan animations.
        /// </summary>
        public static CTMachineParts CTMachine(GameObject parent, Vector3 standPosition, Vector3 printerPosition)
        {
            CTMachineParts parts = new CTMachineParts();
            parts.Printer = Area<FirstAidCenterCTMachinePrinter>("CTPrinter", null, printerPosition, new Vector2(1f, 1f));
            CorePurposes.AcceptTypes(parts.Printer, typeof(FirstAidCenterCTFilm));
            parts.Stand = Area<ActionAreaAttachSlot>("CTStand", null, standPosition, new Vector2(1.2f, 1.2f));
            parts.Owner = AidOwner(parent, "CTMachine", "S-CTMACHINE", printerPosition, parts.Printer, parts.Stand);
            GameObject go = parts.Owner.gameObject;
            parts.ScreenOn = go.Child("ScreenOn");
            parts.ScreenOn.SetActive(false);
            parts.ButtonOn = go.Child("ButtonOn");
            parts.ButtonOn.SetActive(false);
            parts.RedNotice = go.Child("RedNotice");
            parts.RedNotice.SetActive(false);
            Transform line = go.Child("ScanLine").transform;
            Transform lineStart = go.Child("LineStart").transform;
            lineStart.position = standPosition + new Vector3(0f, 0.5f, 0f);
            Transform lineEnd = go.Child("LineEnd").transform;
            lineEnd.position = standPosition + new Vector3(0f, -0.5f, 0f);
            Transform printStart = go.Child("PrintStart").transform;
            printStart.position = printerPosition;
            Transform printEnd = go.Child("PrintEnd").transform;
            printEnd.position = printerPosition + new Vector3(0f, -1f, 0f);
            parts.AnimalAnimator = StreetPurposes.Frames(go.Child("AnimalScan"), "CTAnimalScan", 2);
            parts.PetAnimator = StreetPurposes.Frames(go.Child("PetScan"), "CTPetScan", 2);
            parts.FailEffect = Effect(go, "FailEffect");
            parts.Printer.Set("standArea", parts.Stand).Set("screenON", parts.ScreenOn).Set("buttonOn", parts.ButtonOn)
                 .Set("line", line).Set("lineStartPoint", lineStart).Set("lineEndPoint", lineEnd)
                 .Set("printStartPoint", printStart).Set("printEndPoint", printEnd)
                 .Set("animalAnimator", parts.AnimalAnimator).Set("petAnimator", parts.PetAnimator)
                 .Set("failEffect", parts.FailEffect).Set("redNotice", parts.RedNotice);
            GameObject tapObject = parts.Printer.gameObject.Child("Touch");
            tapObject.transform.position = printerPosition;
            FirstAidCenterCTMachinePrinter printer = parts.Printer;
            parts.Tap = AidTap(tapObject, new Vector2(1f, 1f), () => printer.OnTouch());
            return parts;
        }

        /// <summary>A CT film (1 x 0.8): one placeholder art per film type, in the types' order.</summary>
        public static FirstAidCenterCTFilm CTFilm(GameObject parent, Vector3 position)
        {
            FirstAidCenterCTFilm film = Item<FirstAidCenterCTFilm>("CTFilm", position, parent);
            GameObject go = film.gameObject;
            go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.8f);
            SVGRenderer render = go.Child("Art").AddComponent<SVGRenderer>();
            List<SVGAsset> svgs = new List<SVGAsset>();
            foreach (FilmType type in Enum.GetValues(typeof(FilmType))) svgs.Add(SVGAsset.CreatePlaceholder("CTFilm" + type));
            render.vectorGraphics = svgs[0];
            film.Set("render", render).Set("svgList", svgs);
            return film;
        }

        public sealed class WheelChairParts
        {
            public FirstAidCenterWheelChair Chair;
            public ActionAreaAttachSlot Seat;
        }

        /// <summary>The wheel chair (1.2 square): its seat slot (1 x 1) takes a patient, who rides with the chair.</summary>
        public static WheelChairParts WheelChair(GameObject parent, Vector3 position)
        {
            WheelChairParts parts = new WheelChairParts();
            parts.Chair = Item<FirstAidCenterWheelChair>("WheelChair", position, parent);
            parts.Chair.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            parts.Seat = Area<ActionAreaAttachSlot>("Seat", parts.Chair.gameObject, position, new Vector2(1f, 1f));
            parts.Chair.Set("ownedAreas", new List<ActionArea> { parts.Seat });
            return parts;
        }

        public sealed class MedicineChestParts
        {
            public FirstAidCenterMedicineChest Chest;
            public ActionAreaAttachSlot CoverSlot;
            public ActionAreaAttach ItemArea;
        }

        /// <summary>
        /// The medicine chest (1.2 x 0.8): its cover slot (its first area, at its centre) takes a lid (items of the lid's
        /// id only); its item area (the same box) takes anything else; a lid on hides the item area.
        /// </summary>
        public static MedicineChestParts MedicineChest(GameObject parent, Vector3 position, ItemDraggable lid)
        {
            MedicineChestParts parts = new MedicineChestParts();
            parts.Chest = Item<FirstAidCenterMedicineChest>("MedicineChest", position, parent);
            parts.Chest.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
            parts.CoverSlot = Area<ActionAreaAttachSlot>("CoverSlot", parts.Chest.gameObject, position, new Vector2(1.2f, 0.8f));
            CorePurposes.AcceptIds(parts.CoverSlot, new List<ItemDraggable> { lid });
            parts.ItemArea = Area<ActionAreaAttach>("ItemArea", parts.Chest.gameObject, position, new Vector2(1.2f, 0.8f));
            parts.Chest.Set("coverSlot", parts.CoverSlot).Set("itemArea", parts.ItemArea)
                 .Set("ownedAreas", new List<ActionArea> { parts.CoverSlot, parts.ItemArea });
            return parts;
        }

        /// <summary>The chest's lid (1.2 x 0.3), a plain draggable.</summary>
        public static ItemDraggable MedicineChestCover(GameObject parent, Vector3 position)
        {
            ItemDraggable cover = Item<ItemDraggable>("MedicineChestCover", position, parent);
            cover.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.3f);
            return cover;
        }

        /// <summary>A plain draggable (0.6 square) of no behaviour of its own: a bone, an organ, a toy.</summary>
        public static ItemDraggable PlainItem(string name, GameObject parent, Vector3 position)
        {
            ItemDraggable item = Item<ItemDraggable>(name, position, parent);
            item.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            return item;
        }

        public sealed class FishBonesParts
        {
            public FirstAidCenterFishBonesFrame Frame;
            public ActionAreaAttach Hidden;
            public List<ActionAreaAttachSlot> Slots;
            public EffectController Effect;
            public Transform JumpOutPoint;
        }

        /// <summary>
        /// The fish bones frame (static "FishBonesFrame"): its hidden area (its first area, 0.4 square at its centre, taking
        /// the hidden item only) keeps an item hidden; three bone slots (0.7 squares at 0.8 left, centre and 0.8 right, each
        /// taking its bone) once all filled throw the hidden item out to the jump-out point of the jump-out area.
        /// </summary>
        public static FishBonesParts FishBones(GameObject parent, Vector3 position, ActionAreaAttach jumpOutArea, Vector3 jumpOutPoint,
                                               ItemDraggable hidden, params ItemDraggable[] bones)
        {
            FishBonesParts parts = new FishBonesParts();
            parts.Frame = StaticId(Make<FirstAidCenterFishBonesFrame>("FishBonesFrame", parent), "S-FISHBONES");
            GameObject go = parts.Frame.gameObject;
            go.transform.position = position;
            parts.Hidden = Area<ActionAreaAttach>("HiddenArea", go, position, new Vector2(0.4f, 0.4f));
            CorePurposes.AcceptIds(parts.Hidden, new List<ItemDraggable> { hidden });
            parts.Slots = new List<ActionAreaAttachSlot>();
            List<ActionArea> owned = new List<ActionArea> { parts.Hidden };
            for (int i = 0; i < bones.Length; i++)
            {
                Vector3 at = position + new Vector3(0.8f * (i - (bones.Length - 1) / 2f), 0f, 0f);
                ActionAreaAttachSlot slot = Area<ActionAreaAttachSlot>("BoneSlot" + i, go, at, new Vector2(0.7f, 0.7f));
                CorePurposes.AcceptIds(slot, new List<ItemDraggable> { bones[i] });
                parts.Slots.Add(slot);
                owned.Add(slot);
            }
            parts.Effect = Effect(go, "DoneEffect");
            parts.JumpOutPoint = go.Child("JumpOutPoint").transform;
            parts.JumpOutPoint.position = jumpOutPoint;
            parts.Frame.Set("hiddenArea", parts.Hidden).Set("jumpOutArea", jumpOutArea).Set("boneSlots", parts.Slots)
                 .Set("effect", parts.Effect).Set("jumpOutPoint", parts.JumpOutPoint).Set("ownedAreas", owned);
            return parts;
        }

        public sealed class OrganModelParts
        {
            public ItemDraggable Model;
            public List<FirstAidCenterOrganModelSlot> Slots;
            public List<Transform> Covers;
            public List<EffectController> IdleEffects, OpenEffects;
        }

        /// <summary>
        /// The organ model (its stand a 1.2 x 0.4 box 0.8 below its centre): an organ slot for each organ given (0.5 squares at 0.4 above, centre and 0.4
        /// below, the first its first area), each taking its organ; each slot's cover opens 0.3 to the right (tilting)
        /// when its organ goes in or comes out and closes again; its idle effect shows while the organ is in.
        /// </summary>
        public static OrganModelParts OrganModel(GameObject parent, Vector3 position, params ItemDraggable[] organs)
        {
            OrganModelParts parts = new OrganModelParts();
            parts.Model = Item<ItemDraggable>("OrganModel", position, parent);
            // The model is held by its stand (1.2 x 0.4, 0.8 below its centre), so a touch on an organ takes the organ.
            BoxCollider2D stand = parts.Model.GetComponent<BoxCollider2D>();
            stand.size = new Vector2(1.2f, 0.4f);
            stand.offset = new Vector2(0f, -0.8f);
            parts.Slots = new List<FirstAidCenterOrganModelSlot>();
            parts.Covers = new List<Transform>();
            parts.IdleEffects = new List<EffectController>();
            parts.OpenEffects = new List<EffectController>();
            List<ActionArea> owned = new List<ActionArea>();
            for (int i = 0; i < organs.Length; i++)
            {
                Vector3 at = position + new Vector3(0f, 0.4f * ((organs.Length - 1) / 2f - i), 0f);
                FirstAidCenterOrganModelSlot slot = Area<FirstAidCenterOrganModelSlot>("OrganSlot" + i, parts.Model.gameObject, at, new Vector2(0.5f, 0.5f));
                CorePurposes.AcceptIds(slot, new List<ItemDraggable> { organs[i] });
                Transform cover = slot.gameObject.Child("Cover").transform;
                cover.localPosition = Vector3.zero;
                Transform opened = slot.gameObject.Child("OpenedPoint").transform;
                opened.localPosition = new Vector3(0.3f, 0f, 0f);
                EffectController idle = Effect(slot.gameObject, "IdleEffect");
                idle.gameObject.SetActive(false);
                EffectController open = Effect(slot.gameObject, "OpenEffect");
                slot.Set("cover", cover).Set("openedPoint", opened).Set("idleEffect", idle).Set("openEffect", open);
                parts.Slots.Add(slot);
                parts.Covers.Add(cover);
                parts.IdleEffects.Add(idle);
                parts.OpenEffects.Add(open);
                owned.Add(slot);
            }
            parts.Model.Set("ownedAreas", owned);
            return parts;
        }

        /// <summary>The names of the machines' own sounds (sound infos named as their use; their clips are not bundled).</summary>
        private static SoundInfo MachineSound(string name)
        {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            return info;
        }

        /// <summary>
        /// An invisible drag target (a DPDrag2D on its own receiver, no collider): a touch handed to it is dragged on the
        /// plane given, as the target of a head or a lamp arm.
        /// </summary>
        private static FirstAidCenterDraggableTarget DragTarget(GameObject parent, Vector3 position, DPPlane plane)
        {
            GameObject go = parent.Child("DragTarget");
            go.transform.position = position;
            go.AddComponent<DPRaycastReceiver>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            DPDrag2D drag = go.AddComponent<DPDrag2D>();
            drag.DragAreaController.fallbackPlane = plane;
            return go.AddComponent<FirstAidCenterDraggableTarget>().Set("drag", drag);
        }

        public sealed class MachineParts
        {
            public FirstAidCenterBreathingMachine Machine;
            public FirstAidCenterBreathMachineHead Head;
            public FirstAidCenterDraggableTarget Target;
            public ObjectTappable HeadTap;
            public FirstAidCenterRope Rope;
            public GameObject Screen;
        }

        /// <summary>
        /// A breathing or sound machine (1 x 1) with its head on a rope: the head (a 0.5 square, headX right of the machine
        /// and 0.3 up) whose touch (wired to the head's OnTouch and OnRelease) hands the finger to the machine's invisible
        /// drag target; the head follows the target within 4.5 of the machine and below 3 above it, raycasting for a
        /// patient's mouth; the screen is on while it is dragged and the head goes back when it is let go. The rope is a
        /// line from the machine to the head. Its sounds: on, running, off and head reset ("&lt;name&gt;_On"...).
        /// </summary>
        public static MachineParts Machine<TMachine, THead>(string name, GameObject parent, Vector3 position, float headX)
            where TMachine : FirstAidCenterBreathingMachine where THead : FirstAidCenterBreathMachineHead
        {
            MachineParts parts = new MachineParts();
            TMachine machine = Item<TMachine>(name, position, parent);
            parts.Machine = machine;
            GameObject go = machine.gameObject;
            parts.Screen = go.Child("Screen");
            parts.Screen.SetActive(false);
            GameObject headObject = go.Child("Head");
            headObject.transform.position = position + new Vector3(headX, 0.3f, 0f);
            SpriteRenderer headArt = headObject.AddComponent<SpriteRenderer>();
            headArt.sortingOrder = 2;
            parts.HeadTap = CorePurposes.Tappable<ObjectTappable>(headObject, new Vector2(0.5f, 0.5f));
            parts.HeadTap.Set("sortingRenderer", headArt);
            parts.Head = headObject.AddComponent<THead>();
            TownEditor.Serialize(parts.Head);
            DPPlane plane = (DPPlane)machine.GetComponent<DPDrag2D>().DragAreaController.fallbackPlane;
            parts.Target = DragTarget(go, headObject.transform.position, plane);
            GameObject top = go.Child("TopLimit");
            top.transform.position = position + new Vector3(0f, 3f, 0f);
            parts.Head.Set("root", go.transform).Set("topLimitPoint", top.transform).Set("checkPoints", new List<Transform>())
                 .Set("maxDistance", 4.5f).Set("draggableTarget", parts.Target);
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)parts.HeadTap.Get("TouchAction"), parts.Head.OnTouch);
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPTouchEvent)parts.HeadTap.Get("TouchUpAction"), parts.Head.OnRelease);
            LineRenderer line = go.Child("Rope").AddComponent<LineRenderer>();
            parts.Rope = Make<FirstAidCenterRope>("RopeScript", go);
            parts.Rope.Set("lineRender", line).Set("points", new List<Transform> { go.transform, headObject.transform });
            machine.Set("screen", parts.Screen).Set("dragTarget", parts.Target).Set("head", headObject.transform)
                   .Set("headSvgRenderer", headArt).Set("ropeRenderer", line)
                   .Set("turnOnSound", MachineSound(name + "_On")).Set("runningSound", MachineSound(name + "_Running"))
                   .Set("turnOffSound", MachineSound(name + "_Off")).Set("headResetSound", MachineSound(name + "_HeadReset"));
            ((List<Component>)machine.Get("initializeableComponents")).AddRange(new Component[] { parts.Target, parts.Head, parts.HeadTap, parts.Rope });
            return parts;
        }

        public sealed class AstralLampParts
        {
            public FirstAidCenterAstralLampRotatingController Lamp;
            public FirstAidCenterDraggableTarget Target;
            public ObjectTappable Tap;
            public Transform Arm;
        }

        /// <summary>
        /// The astral (operating) lamp hanging from the ceiling: its arm turns about its root; a touch on its head (a 0.6
        /// square 0.8 below the root, wired to OnTouch and OnRelease) hands the finger to an invisible drag target, and
        /// the arm follows the target while it is within 40 degrees of straight down.
        /// </summary>
        public static AstralLampParts AstralLamp(GameObject parent, Vector3 position)
        {
            AstralLampParts parts = new AstralLampParts();
            GameObject go = parent.Child("AstralLamp");
            go.transform.position = position;
            parts.Arm = go.Child("Arm").transform;
            parts.Arm.position = position;
            GameObject head = parts.Arm.gameObject.Child("LampHead");
            head.transform.position = position + new Vector3(0f, -0.8f, 0f);
            DPPlane plane = parent.transform.root.GetComponentInChildren<DPPlane>();
            parts.Target = DragTarget(go, head.transform.position, plane);
            parts.Lamp = Make<FirstAidCenterAstralLampRotatingController>("Controller", go);
            parts.Lamp.Set("rotateRoot", parts.Arm).Set("draggableTarget", parts.Target);
            parts.Tap = CorePurposes.Tappable<ObjectTappable>(head, new Vector2(0.6f, 0.6f));
            parts.Tap.Set("sortingRenderer", head.AddComponent<SpriteRenderer>());
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPRaycastHitEvent)parts.Tap.Get("TouchAction"), parts.Lamp.OnTouch);
            UnityEditor.Events.UnityEventTools.AddPersistentListener((DPTouchEvent)parts.Tap.Get("TouchUpAction"), parts.Lamp.OnRelease);
            return parts;
        }
    }
}
