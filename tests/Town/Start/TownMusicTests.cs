// Tests: J23 music and sounds: the Street's music player (Resources "StreetMusicPlayer") plays the day
// music in the main area and stops it while an area loads; picking an item up plays the item sound
// manager's pick-up sound; closing a door plays the scene sound player's door sound; the scene sound player keeps
// the game silent while its area loads.
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class TownMusicTests
    {
        [Fact]
        public void AreaMusicItemAndDoorSoundsPlay()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                SoundPlayer music = StreetMusicPlayer.Instance.GetComponent<SoundPlayer>();
                Assert.Same(StreetMusicPlayer.Instance, TownMusicPlayer.IMusicPlayerInsance);
                Assert.True(music.IsSoundPlaying("BGM_Day"));

                // A finger on the ball picks it up.
                ItemDraggable ball = TownTestKit.Item<ItemDraggable>(TownPrefabs.StreetItems[0]);
                Input.SimulateTouch(TownEditor.ScreenPoint(Camera.main, ball.transform.position));
                Engine.Frame();
                Assert.True(ItemSoundManager.Instance.GetComponent<SoundPlayer>().IsSoundPlaying("PickUpItem"));
                Input.SimulateRelease();
                Engine.RunFor(1f);

                // A tap on the open door closes it with its sound.
                TownTestKit.Tap(Camera.main, TownScenes.DoorPosition + new Vector3(1.5f, 0f, 0f));
                Assert.True(LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying("Door_Close"));

                // While the next area loads the music stops; it plays again once the area is in.
                TownLoader.LoadSceneWithId((int)Games.Street + (int)StreetScenes.House1);
                Engine.RunFor(0.2f);
                Assert.False(music.IsSoundPlaying("BGM_Day"));
                bool silent = false;
                Assert.True(TownStartWorld.RunUntil(() => (silent |= AudioListener.volume == 0f) && TownStartWorld.InScene(TownScenes.SecondArea)));
                Assert.True(music.IsSoundPlaying("BGM_Day"));
                // Silent from the area's start until a tenth of a second after it is up.
                Assert.True(silent);
                Engine.RunFor(0.2f);
                Assert.Equal(1f, AudioListener.volume);
            }
        }
    }
}
