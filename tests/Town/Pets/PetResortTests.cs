// Tests: J28 pet resort, the pet carrier opened and closed by a tap, its open flag saved and restored.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortTests
    {
        [Fact]
        public void TappingThePetBoxClosesItAndTheSavedFlagComesBack()
        {
            PetsKit kit = new PetsKit();
            PetResortPetBoxItem box = kit.Item<PetResortPetBoxItem>("PetBox", new Vector3(1f, 1f, 0f));
            GameObject open = box.gameObject.Child("Open");
            GameObject closed = box.gameObject.Child("Closed");
            ActionAreaAttach petArea = kit.Make<ActionAreaAttach>("PetArea", box.gameObject);
            box.Set("openObject", open).Set("closeObject", closed).Set("petArea", petArea);
            box.Initialize();
            Assert.True(open.activeSelf);
            Assert.True(petArea.gameObject.activeSelf);

            kit.Tap(1f, 1f);
            Assert.False(open.activeSelf);
            Assert.True(closed.activeSelf);
            Assert.False(petArea.gameObject.activeSelf);

            PetResortPetBoxSaveData saved = (PetResortPetBoxSaveData)PetsKit.RoundTrip(box.GetSaveData());
            Assert.False(saved.isOpen);

            kit.Tap(1f, 1f);
            Assert.True(open.activeSelf);
            Assert.True(petArea.gameObject.activeSelf);

            box.ApplySaveData(saved);
            Assert.False(open.activeSelf);
            Assert.True(closed.activeSelf);
        }
    }
}
