// Tests: J20 secret animals, a hidden animal waits in its holder (no clothes, glasses or hair colour for it),
// a touch on the holder's button lets it jump out with the scene dimmed around it, and it lands in the scene.
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class SecretAnimalTests
    {
        [Fact]
        public void HiddenAnimalJumpsOutOfItsHolderWhenTheButtonIsTouched()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                // The dimming mask the focus helper loads.
                Resources.Register("FocusOnObjectHelper", Engine.BuildAsset(() =>
                {
                    GameObject mask = new GameObject("FocusOnObjectHelper");
                    mask.Child("Mask").AddComponent<SVGRenderer>().color = new Color(0f, 0f, 0f, 0.6f);
                    mask.AddComponent<FocusOnObjectHelper>();
                    return mask;
                }));
                world.MakeFloor(-1f);
                ActionAreaAttach box = world.Core.MakeArea<ActionAreaAttach>("Box", new Vector2(6f, 2f), new Vector2(2f, 1f));
                Animal monster = world.MakeAnimal("Monster", new Vector2(6f, 2f), AnimalType.Monster01, true);
                monster.IsHidden = true;
                box.ForceTriggerAction(monster, null);

                SecretAnimalHolder holder = null;
                DPRaycastReceiver button = null;
                Engine.Build(() =>
                {
                    GameObject go = new GameObject("SecretHolder");
                    go.transform.position = new Vector3(6f, 2f, 0f);
                    GameObject buttonObject = new GameObject("ReleaseButton");
                    buttonObject.transform.position = new Vector3(6f, 4f, 0f);
                    buttonObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                    button = buttonObject.AddComponent<DPRaycastReceiver>();
                    holder = go.AddComponent<SecretAnimalHolder>().Set("holdAnimalArea", box)
                        .Set("jumpOutPoint", go.Child("JumpOut").transform).Set("knockEffect", TownEditor.Effect(go, "Knock", CorePurposes.Sorted(go)))
                        .Set("releaseButton", button);
                    holder.transform.Find("JumpOut").position = new Vector3(2f, -0.8f, 0f);
                });
                holder.Initialize();
                world.SceneInitialized();

                // Hidden: out of play, and a secret animal takes no clothes, glasses or hair colour.
                Assert.Same(monster, holder.secretAnimal);
                Assert.Equal(ObjectState.InActive, monster.CurrentState);
                Assert.Equal(ObjectState.InActiveAndHiding, monster.ClothesArea.CurrentState);
                Assert.Equal(ObjectState.InActiveAndHiding, monster.GlassesArea.CurrentState);
                monster.AnimalVisual.SetHairColor(AnimalHairColorType.Blue, true);
                Assert.Equal(AnimalHairColorType.Default, monster.AnimalVisual.GetHairColor());

                // Touched: it jumps out with a happy face while the scene is dimmed around it.
                world.Core.Tap(button.transform.position);
                Engine.RunFor(0.3f);
                Assert.False(monster.IsHidden);
                Assert.False(button.gameObject.activeSelf);
                Assert.Equal(AnimalFaceType.Happy, monster.AnimalVisual.GetAnimalFaceType());
                Assert.Equal(SortingLayer.GetLayerValueFromName("Dock"), ((SortedRendererController)monster.Get("sortedRendererController")).GetTopSortingLayerValue());

                // Landed, it joins the scene: on the floor, draggable again.
                Engine.RunFor(3f);
                Assert.Null(holder.secretAnimal);
                Assert.DoesNotContain(monster, box.PossessedObjects);
                Assert.Same(world.Floor.transform, monster.transform.parent);
                Assert.Equal(2f, monster.transform.position.x, 1);
                Assert.True(monster.Drag.enabled);
                // Released before the first hint (2 s), it knocks no more.
                Assert.False(((EffectController)holder.Get("knockEffect")).isPlaying());
                Assert.True(world.Core.World.Logged("General_Monster_Unlock") || world.Core.SceneSounds.IsSoundPlaying("General_Monster_Unlock"));
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
