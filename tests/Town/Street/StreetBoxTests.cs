// Tests: J25 Street food boxes and bags (the lucky bag stands open, closes over an item dropped in, and a tap
// opens it again).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetBoxTests
    {
        [Fact]
        public void LuckyBagClosesOverADroppedItemAndOpensOnATap()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                StreetLuckyBag bag = world.MakeItem<StreetLuckyBag>("LuckyBag", new Vector2(-2f, 0f), StreetPurposes.SetUpLuckyBag);
                GameObject closed = bag.transform.Find("Closed").gameObject;
                GameObject opened = bag.transform.Find("Opened").gameObject;
                ActionAreaAttachSlot inside = (ActionAreaAttachSlot)bag.Get("insideSlotArea");
                ItemDraggable gift = world.MakeItem<ItemDraggable>("Gift", new Vector2(2f, 0f));
                // The scene finishes loading: the empty bag stands open.
                world.Scene.OnSceneInitialized();
                Assert.True(opened.activeSelf);
                Assert.False(closed.activeSelf);

                world.Drag(new Vector2(2f, 0f), new Vector2(-2f, 0.5f), 10);
                Engine.RunFor(1f);
                Assert.Contains(gift, inside.PossessedObjects);
                Assert.True(closed.activeSelf);
                Assert.False(opened.activeSelf);

                // A tap on the bag below the item opens it again.
                world.Tap(new Vector2(-2f, -0.8f));
                Assert.True(opened.activeSelf);
                Assert.False(closed.activeSelf);
                Assert.Contains(gift, inside.PossessedObjects);
            }
        }
    }
}
