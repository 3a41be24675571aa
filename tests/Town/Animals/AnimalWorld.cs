// Tests: a town scene with animals for the J20 tests, on top of the Core tests' CoreWorld: the animal part
// data (AnimalPartManager resource), animals, the hat and book items and the animal dock, all built by
// the host's builders (TownHost.Town.AnimalPurposes), so the tests run the layout the host's Street1 holds.
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>One animal test's world: the Core world plus the animal data every animal reads.</summary>
    public sealed class AnimalWorld : IDisposable
    {
        public readonly CoreWorld Core;
        public readonly AnimalPartsManager Parts;

        public readonly Dictionary<AnimalCostumeType, AnimalCostume> Costumes;
        public readonly Dictionary<AnimalHairType, AnimalHairData> Hair;
        public readonly List<SVGAsset> Hats;
        public ActionAreaAttach Floor;
        /// <summary>The dock's category buttons (when made with categories): each button's touch receiver and art.</summary>
        public readonly Dictionary<AnimalCategory, DPRaycastReceiver> CategoryButtons;
        public readonly Dictionary<AnimalCategory, SVGRenderer> CategoryArt;
        private readonly AnimalPurposes.CategoryParts categories = new AnimalPurposes.CategoryParts();

        public AnimalWorld()
        {
            Core = new CoreWorld(AnimalPurposes.SoundNames);
            AnimalPurposes.PartData data = AnimalPurposes.Parts();
            Parts = data.Manager;
            Costumes = data.Costumes;
            Hair = data.Hair;
            Hats = data.Hats;
            CategoryButtons = categories.Buttons;
            CategoryArt = categories.Art;
            Resources.Register(AnimalPurposes.PartsPath, Parts);
        }

        /// <summary>A wide floor that takes every item, as a room's floor area.</summary>
        public ActionAreaAttach MakeFloor(float y = -1f)
        {
            Floor = Core.MakeArea<ActionAreaAttach>("Floor", new Vector2(0f, y), new Vector2(30f, 1f));
            return Floor;
        }

        /// <summary>An animal built by the host's builder (AnimalPurposes.Animal), initialized as a scene does.</summary>
        public Animal MakeAnimal(string name, Vector2 position, AnimalType type = AnimalType.ZenleTix, bool secret = false, Action<GameObject, Animal> setUp = null)
        {
            Animal animal = null;
            Engine.Build(() => animal = AnimalPurposes.Animal(null, name, position, Core.Plane, type, secret, setUp));
            animal.Initialize();
            return animal;
        }

        /// <summary>A hat (AnimalPurposes.Hat) of the hat list's type given, initialized.</summary>
        public ItemHat MakeHat(string name, Vector2 position, int hatType)
        {
            return Initialized(() => AnimalPurposes.Hat(null, name, position, Core.Plane, hatType));
        }

        /// <summary>A book (AnimalPurposes.Book), initialized.</summary>
        public ItemBook MakeBook(string name, Vector2 position)
        {
            return Initialized(() => AnimalPurposes.Book(null, name, position, Core.Plane));
        }

        private static T Initialized<T>(Func<T> build) where T : ItemDraggable
        {
            T item = null;
            Engine.Build(() => item = build());
            item.Initialize();
            return item;
        }

        /// <summary>
        /// The animal dock built by the host's builder (AnimalPurposes.Dock), with its category buttons
        /// when asked. The scene manager refers to it; it is initialized as the scene does.
        /// </summary>
        public AnimalDock MakeDock(Vector2 position, out AnimalDockArea area, out DPRaycastReceiver button, bool withCategories = false)
        {
            AnimalDock dock = null;
            AnimalDockArea dockArea = null;
            DPRaycastReceiver buttonReceiver = null;
            Engine.Build(() => dock = AnimalPurposes.Dock(null, position, Core.CameraController, Core.Camera, Core.SceneSounds, "S-DOCK",
                out dockArea, out buttonReceiver, withCategories ? categories : null));
            Core.Scene.Set("animalDock", dock);
            dock.Initialize();
            area = dockArea;
            button = buttonReceiver;
            return dock;
        }

        /// <summary>The end of the scene's initialisation, which the dock and holders wait for.</summary>
        public void SceneInitialized()
        {
            if (Core.Scene.OnSceneInitialized != null) Core.Scene.OnSceneInitialized();
        }

        public void Dispose()
        {
            Core.Dispose();
        }
    }
}
