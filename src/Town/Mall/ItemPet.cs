/*
 * Drives a draggable pet. It saves and restores the pet's species, look and mud state through
 * PetSaveData, puts the pet to sleep or wakes it as it is placed or dragged, and plays a sound
 * chosen by species. When its mouth area reports a meal, a poop item is dropped two seconds later
 * at poopHole, drawn from a pool of ten prepared in ApplySaveData. Wrapping or unwrapping the pet
 * wakes it and resets its face, and mud changes are ignored while it is wrapped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    using DRATEREX.Town.Core;
    using System;
    using ZenvoRix;

    public class PetSaveData : ItemSaveData
    {
        public PetVisualSettings VisualSettings;
        public ItemPetType petType;
        public bool HaveMud;
        public Vector3 treatPosition;

        /// <summary>
        /// Copies identity, location, position and effect fields from the base record, so a plain
        /// item save can be extended into a pet save.
        /// </summary>
        public PetSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;

        }
    }

    public class ItemPet : ItemDraggable, IMudVisual
    {

        [SerializeField] private PetVisual petVisual;
        [SerializeField] private Transform poopHole;  // position from where poop should  be created
        [SerializeField] private ActionAreaPetMouth petMouth;
        [SerializeField] private ActionAreaPetHat hatArea;
        [SerializeField] private Transform treatPoint;

        [Header("Sounds for PETS")]
        [SerializeField]
        private SoundInfo BirdOnDragSound;
        [SerializeField]
        private SoundInfo CatOnDragSound;
        [SerializeField]
        private SoundInfo LizzardOnDragSound;
        [SerializeField]
        private SoundInfo DogOnDragSound;
        [SerializeField]
        private SoundInfo HamsterOnDragSound;

        /// <summary>
        /// Drag sound names; GetSoundName chooses one from substrings of the pet type.
        /// </summary>
        private const string _catOnDragSound = "Pet_Cat_Meow";
        private const string _birdOnDragSound = "Pet_Bird_Chirp";
        private const string _dogOnDragSound = "Pet_Dog_Bark";
        private const string _hamsterOnDragSound = "Pet_Gerbil_Squeak";
        private const string _lizardOnDragSound = "Pet_Lizard_Slurp";
        private const string _totoOnDragSound = "Pet_Toto_Slurp";
        
        private const string _chickenOnDragSound = "Pet_Chicken_Chirp";
        private const string _arthropodOnDragSound = "Pet_Arthropod_1";
        private const string _insectOnDragSound = "Pet_Insect_3";
        private const string _seaLifeOnDragSound = "Pet_Sealife_1";
        private const string _frogOnDragSound = "Pet_Frog";
        private const string _pigOnDragSound = "Pet_Pig";

        /// <summary>
        /// Brush sound names that Brush uses for a few species; all other species fall back to
        /// their drag sound.
        /// </summary>
        private const string _catBrushSound = "Pet_Cat_Pur";
        private const string _totoBrushSound = "Pet_Toto_Brush";
        private const string _chickenBrushSound = "Pet_Chicken_Brush";

        /// <summary>
        /// Item id requested from ItemDraggablePoolManager whenever a poop item is needed.
        /// </summary>
        private const int poopItemId = 20502;
        private const int poopPoolSize = 10;
        /// <summary>
        /// Filled by InitializePool from ApplySaveData and handed back to the pool manager in
        /// Reset. Poop takes items from it and asks the manager directly once it is empty.
        /// </summary>
        private List<ItemPetPoop> poopPool;

        public PetVisual PetVisual { get { return petVisual; } }
        public ActionAreaPetHat HatArea { get { return hatArea; } }

        public override void Initialize()
        {
            base.Initialize();

            // Edit mode skips visual setup and subscriptions. Removing each handler before adding
            // it prevents a double subscription when Initialize runs again.
            if (Application.isPlaying)
            {
                petVisual.Initialize();

                petMouth.OnPetAte -= OnPetAte;
                petMouth.OnPetAte += OnPetAte;

                effectManager.OnWrapEffectToggled -= OnPetWrapped;
                effectManager.OnWrapEffectToggled += OnPetWrapped;
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The cast requires a PetSaveData; a plain ItemSaveData would throw an
            // InvalidCastException here.
            PetSaveData petSaveData = (PetSaveData)data;
            petVisual.SetAnimalType(petSaveData.petType);
            petVisual.SetPetVisualSettings(petSaveData.VisualSettings);
            if (petSaveData.HaveMud)
            {
                petVisual.LetItemMud();
            }
            else
            {
                petVisual.CleanItemMud();
            }
            visualSettings = petSaveData.VisualSettings;
            // Moves the treat point to the position defined for this species.
            treatPoint.localPosition = PetVisualManager.GetSVG(petSaveData.petType).TreatPosition;
            // The poop pool is created here, after the species is set, so Poop depends on save
            // data having been applied first.
            InitializePool();
        }

        public override SaveData GetSaveData()
        {
            PetSaveData petSaveData = new PetSaveData((ItemSaveData)base.GetSaveData());
            petSaveData.petType = petVisual.GetPetType();

            // A pet that was never given settings saves a default PetVisualSettings, which is also
            // kept for later saves.
            if (visualSettings == null)
            {
                visualSettings = new PetVisualSettings();
            }
            petSaveData.VisualSettings = visualSettings;
            petSaveData.HaveMud = petVisual.HaveMud;

            return petSaveData;
        }

        /// <summary>
        /// Returns pooled poop to the manager, drops the mouth subscription, and restores an awake,
        /// normal-faced, default-looking state so the object can be reused.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (poopPool != null)
            {
                foreach (var poop in poopPool)
                {
                    ItemDraggablePoolManager.Instance.ReturnItem(poop);
                }
            }

            petMouth.OnPetAte -= OnPetAte;
            poopPool = null;
            petVisual.ToggleSleep(false);
            PetVisual.SetFace(ItemPetFaceType.Normal);
            petVisual.SetPetVisualSettings(new PetVisualSettings());
        }

        private PetVisualSettings visualSettings;

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            // Sleeps only when placed in an area whose pose is Sleep and the pet is not wrapped.
            if (area.AnimalPose == AnimalLimpManager.AnimalPose.Sleep && !effectManager.IsWrapped)
            {
                ToggleSleep(true);
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // Picking up an unwrapped pet wakes it, which also plays its sound.
            if (!IsWrapped())
            {
                ToggleSleep(false);
            }
        }

        /// <summary>
        /// Sleeping first releases whatever the mouth holds. The sleep particles are turned on only
        /// when the parent is an unwrapped draggable; with any other parent the particle state is
        /// left as it was. Waking sets a happy face and, by default, plays the species sound.
        /// </summary>
        public void ToggleSleep(bool isSleep, bool playSound = true)
        {
            if (isSleep)
            {
                petMouth.ForceDropItemInMouth();
                if (Parent is ItemDraggable)
                    petVisual.ToggleParticle(!(Parent as ItemDraggable).IsWrapped());
                petVisual.ToggleSleep(true);
            }
            else
            {
                petVisual.ToggleSleep(false);
                petVisual.SetFace(ItemPetFaceType.Happy, 1);
                if (playSound)
                    PlaySound();
            }
        }

        /// <summary>
        /// Id of the last sound started by PlaySound or Brush, checked so that this pet's sounds
        /// don't overlap.
        /// </summary>
        private int soundID;

        public void PlaySound()
        {
            // A new sound starts only after the previous one has stopped, and its pitch is then
            // set by species.
            if (!ItemSoundManager.Instance.IsSoundPlaying(soundID))
            {
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(GetSoundName(), transform, true);
                ItemSoundManager.Instance.SetPitch(soundID, GetSoundPitch());
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);
            // Particles are hidden only in the InActiveAndHiding state.
            petVisual.ToggleParticle(state != ObjectState.InActiveAndHiding);
        }

        public void SetVisualSettings(PetVisualSettings settings)
        {
            visualSettings = settings;
            petVisual.SetPetVisualSettings(settings);
        }

        /// <summary>
        /// Takes the first pooled poop, or fetches and sets up a new one when the pool is empty;
        /// used items are not put back into the list here. The drop target is the poop hole,
        /// lowered to the parent draggable's Y when that is lower. For example, a hole at y 3 with
        /// a parent at y 1 gives a target of y 1.
        /// </summary>
        public void Poop()
        {
            ItemPetPoop poopItem;
            if (poopPool.Count > 0)
            {
                poopItem = poopPool[0];
                poopPool.Remove(poopItem);
            }
            else
            {
                poopItem = ItemDraggablePoolManager.Instance.GetItem(poopItemId) as ItemPetPoop;
                poopItem.Initialize();
                poopItem.SetPoopType(petVisual.GetPetType());
            }
            poopItem.ListenToSaveEvent();
            poopItem.transform.position = poopHole.position;
            poopItem.ToggleObject(ObjectState.Active);
            poopItem.gameObject.SetActive(true);

            Vector3 positionToFall = poopHole.position;

            if (Parent != null && Parent is ItemDraggable)
            {
                Vector3 parentPos = (Parent as ItemDraggable).transform.position;
                if (parentPos.y < positionToFall.y)
                {
                    positionToFall.y = (Parent as ItemDraggable).transform.position.y;
                }
            }

            // Attachment is tried at the computed fall position with no area type list.
            poopItem.TryToAttach(null, positionToFall);
        }

        /// <summary>
        /// Shows a happy face and picks a brush sound for the matched species, or the drag sound
        /// for all others. It plays only if no sound from this pet is already playing.
        /// </summary>
        public void Brush()
        {
            petVisual.SetFace(ItemPetFaceType.Happy, 1);
            string soundName;

            string petType = petVisual.GetPetType().ToString().ToLower();
            if (petType.Contains("bird"))
            {
                soundName = _catBrushSound;
            }
            else if (petType.Contains("toto"))
            {
                soundName = _totoBrushSound;
            }
            else if (petType.Contains("chicken"))
            {
                soundName = _chickenBrushSound;
            }
            else
            {
                soundName = GetSoundName();
            }
            if (!ItemSoundManager.Instance.IsSoundPlaying(soundID))
            {
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
            }

        }

        /// <summary>
        /// Mud is neither added nor cleaned while the pet is wrapped.
        /// </summary>
        public void LetItemMud()
        {
            if (IsWrapped())
                return;
            petVisual.LetItemMud();
        }

        public void CleanItemMud()
        {
            if (IsWrapped())
                return;
            petVisual.CleanItemMud();
        }

        /// <summary>
        /// Fetches ten poop items up front and gives each one this pet's species look.
        /// </summary>
        private void InitializePool()
        {
            poopPool = new List<ItemPetPoop>();
            for (int i = 0; i < poopPoolSize; ++i)
            {
                ItemPetPoop poopItem = ItemDraggablePoolManager.Instance.GetItem(poopItemId) as ItemPetPoop;
                poopItem.Initialize();
                poopItem.SetPoopType(petVisual.GetPetType());
                poopPool.Add(poopItem);
            }
        }

        private void OnPetAte()
        {
            // Poop comes two seconds after each meal, and each meal schedules its own poop.
            InvokeHelper.Invoke(Poop, 2);
        }

        /// <summary>
        /// Any wrap toggle, on or off, wakes the visual without a sound and resets the face.
        /// </summary>
        private void OnPetWrapped(bool isWrapped, bool bySaveData)
        {
            petVisual.ToggleSleep(false);
            this.PetVisual.SetFace(ItemPetFaceType.Normal);
        }

        /// <summary>
        /// Matches substrings of the lower-cased enum name in order, and the first match wins. For
        /// example, a name containing both "cat" and "dog" gets the cat sound. Names that match
        /// nothing, and snakes, get the lizard sound.
        /// </summary>
        private string GetSoundName()
        {
            string soundName = _lizardOnDragSound;

            string petType = petVisual.GetPetType().ToString().ToLower();
            if (petType.Contains("bird"))
            {
                soundName = _birdOnDragSound;
            }
            else if (petType.Contains("cat"))
            {
                soundName = _catOnDragSound;
            }
            else if (petType.Contains("dog"))
            {
                soundName = _dogOnDragSound;
            }
            else if (petType.Contains("lizard"))
            {
                soundName = _lizardOnDragSound;
            }
            else if (petType.Contains("hamster"))
            {
                soundName = _hamsterOnDragSound;
            }
            else if (petType.Contains("toto"))
            {
                soundName = _totoOnDragSound;
            }
            else if (petType.Contains("chicken"))
            {
                soundName = _chickenOnDragSound;
            }
            else if (IsInsect(petType))
            {
                soundName = _insectOnDragSound;
            }
            else if (IsArthropod(petType))
            {
                soundName = _arthropodOnDragSound;
            }
            else if (IsSeaLife(petType))
            {
                soundName = _seaLifeOnDragSound;
            }
            else if (petType.Contains("snake"))
            {
                soundName = _lizardOnDragSound;
            }
            else if (petType.Contains("frog"))
            {
                soundName = _frogOnDragSound;
            }
            else if (petType.Contains("pig"))
            {
                soundName = _pigOnDragSound;
            }
            return soundName;
        }

        /// <summary>
        /// Only the two dog variants change pitch: Dog02 is raised to 2.0 and Dog01 lowered to
        /// 0.65; every other species stays at 1.0.
        /// </summary>
        private float GetSoundPitch()
        {
            float pitch = 1.0f;
            if (petVisual.GetPetType() == ItemPetType.Dog02)
            {
                pitch = 2.0f;
            }
            else if (petVisual.GetPetType() == ItemPetType.Dog01)
            {
                pitch = 0.65f;
            }

            return pitch;
        }

        /// <summary>
        /// Plain substring tests, so any name containing "ant" anywhere counts as an insect.
        /// </summary>
        private bool IsInsect(string petName)
        {
            return petName.Contains("ant") || petName.Contains("beetle") || petName.Contains("spider");
        }

        private bool IsSeaLife(string petName)
        {
            return petName.Contains("manatee") || petName.Contains("walrus");
        }

        private bool IsArthropod(string petName)
        {
            return petName.Contains("crab") || petName.Contains("shrimp");
        }

    }
}
