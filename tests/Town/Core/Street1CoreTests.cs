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
                TownStartWorld.DragWorld(CorePurposes.BallPosition, CorePurposes.SlotPosition + new Vector3(0.3f, 0.3f, 0f), 2f);
                Assert.Contains(ball, GameObject.Find("Slot").GetComponent<ActionAreaAttach>().PossessedObjects);
                Assert.Equal(CorePurposes.SlotPosition.x, ball.transform.position.x, 1);

                // Multipoint slot: a big box goes to the point for big items.
                TownStartWorld.DragWorld(CorePurposes.BoxPosition, CorePurposes.MultiPointPosition, 2f);
                Assert.Contains(box, GameObject.Find("MultiPointSlot").GetComponent<ActionAreaAttach>().PossessedObjects);
                Assert.Equal(GameObject.Find("MultiPointBig").transform.position.x, box.transform.position.x, 1);

                // Link: dropped on it, the ball lands on the shelf it links to.
                TownStartWorld.DragWorld(CorePurposes.SlotPosition, CorePurposes.LinkPosition, 2f);
                Assert.Contains(ball, GameObject.Find("Shelf").GetComponent<ActionAreaAttach>().PossessedObjects);

                // The gift comes wrapped; a short touch unwraps it.
                Assert.True(gift.IsWrapped());
                TownTestKit.Tap(Camera.main, CorePurposes.GiftPosition);
                Engine.RunFor(1f);
                Assert.False(gift.IsWrapped());

                // The sun turns day to night.
                DayNightController dayNight = Object.FindObjectOfType<DayNightController>();
                TimeState before = dayNight.GetTimeState();
                TownTestKit.Tap(Camera.main, CorePurposes.SunPosition);
                Engine.RunFor(3f);
                Assert.NotEqual(before, dayNight.GetTimeState());

                // The fan: a tap starts its animation, it turns until another tap stops it.
                StreetSVGAnimator fan = GameObject.Find("FanPlaying").GetComponent<StreetSVGAnimator>();
                TownTestKit.Tap(Camera.main, CorePurposes.FanPosition);
                Engine.RunFor(1f);
                Assert.True(fan.isPlaying);
                TownTestKit.Tap(Camera.main, CorePurposes.FanPosition);
                Engine.Frame();
                Assert.False(fan.isPlaying);

                // The trash bin's lid: a tap opens it, another closes it.
                Transform lid = GameObject.Find("Trashbin").transform.Find("Lid");
                TownTestKit.Tap(Camera.main, CorePurposes.TrashbinPosition);
                Engine.RunFor(1f);
                Assert.Equal(-90f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);
                TownTestKit.Tap(Camera.main, CorePurposes.TrashbinPosition);
                Engine.RunFor(1f);
                Assert.Equal(0f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);

                // The trash bin takes the ball away.
                TownStartWorld.DragWorld(ball.transform.position, CorePurposes.TrashbinPosition, 2f);
                Assert.False(ball.gameObject.activeSelf);
            }
        }
    }
}
