// Tests: the host's Street1 holds the Core's purposes (J18, J19, J21): driven through the screen points the
// README's input lines use, in the scene the host builds.
using DRATEREX.Town.Core;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class Street1CoreTests
    {
        private static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        private static void Drag(Vector3 from, Vector3 to)
        {
            TownStartWorld.DragWorld(from, to);
            Engine.RunFor(1f);
        }

        [Fact]
        public void Street1ItemsDropOnItsAreasAndItsTapObjectsAnswer()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                Assert.True(TownStartWorld.InScene(TownScenes.MainArea));
                Engine.RunFor(1f);

                ItemDraggable ball = TownTestKit.Item<ItemDraggable>(CorePurposes.BallId);
                ItemDraggable box = TownTestKit.Item<ItemDraggable>(CorePurposes.BoxId);
                ItemDraggable gift = TownTestKit.Item<ItemDraggable>(CorePurposes.GiftId);

                // Slot: the ball snaps to it.
                Drag(CorePurposes.BallPosition, CorePurposes.SlotPosition + new Vector3(0.3f, 0.3f, 0f));
                Assert.Contains(ball, Find("Slot").GetComponent<ActionAreaAttach>().PossessedObjects);
                Assert.Equal(CorePurposes.SlotPosition.x, ball.transform.position.x, 1);

                // Multipoint slot: a big box goes to the point for big items.
                Drag(CorePurposes.BoxPosition, CorePurposes.MultiPointPosition);
                Assert.Contains(box, Find("MultiPointSlot").GetComponent<ActionAreaAttach>().PossessedObjects);
                Assert.Equal(Find("MultiPointBig").transform.position.x, box.transform.position.x, 1);

                // Link: dropped on it, the ball lands on the shelf it links to.
                Drag(CorePurposes.SlotPosition, CorePurposes.LinkPosition);
                Assert.Contains(ball, Find("Shelf").GetComponent<ActionAreaAttach>().PossessedObjects);

                // The gift comes wrapped; a short touch unwraps it.
                Assert.True(gift.IsWrapped());
                TownStartWorld.TapWorld(CorePurposes.GiftPosition);
                Engine.RunFor(1f);
                Assert.False(gift.IsWrapped());

                // The sun turns day to night.
                DayNightController dayNight = Object.FindObjectOfType<DayNightController>();
                TimeState before = dayNight.GetTimeState();
                TownStartWorld.TapWorld(CorePurposes.SunPosition);
                Engine.RunFor(3f);
                Assert.NotEqual(before, dayNight.GetTimeState());

                // The fan: a tap starts its animation, it turns until another tap stops it.
                StreetSVGAnimator fan = Find("FanPlaying").GetComponent<StreetSVGAnimator>();
                TownStartWorld.TapWorld(CorePurposes.FanPosition);
                Engine.RunFor(1f);
                Assert.True(fan.isPlaying);
                TownStartWorld.TapWorld(CorePurposes.FanPosition);
                Engine.Frame();
                Assert.False(fan.isPlaying);

                // The trash bin's lid: a tap opens it, another closes it.
                Transform lid = Find("Trashbin").transform.Find("Lid");
                TownStartWorld.TapWorld(CorePurposes.TrashbinPosition);
                Engine.RunFor(1f);
                Assert.Equal(-90f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);
                TownStartWorld.TapWorld(CorePurposes.TrashbinPosition);
                Engine.RunFor(1f);
                Assert.Equal(0f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);

                // The trash bin takes the ball away.
                Drag(ball.transform.position, CorePurposes.TrashbinPosition);
                Assert.False(ball.gameObject.activeSelf);
            }
        }
    }
}
