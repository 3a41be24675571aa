// Tests: J23 SoundPlayer, sounds of a SoundList played and stopped by name and by id.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class SoundPlayerTests
    {
        /// <summary>
        /// The clip is mono at 44100 samples a second, so 1 second gives 44100 samples and the
        /// sound lasts exactly as long as asked.
        /// </summary>
        private static SoundInfo MakeSound(string name, float seconds, bool loop)
        {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            info.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
            info.loop = loop;
            return info;
        }

        private static SoundPlayer MakePlayer()
        {
            GameObject go = new GameObject("Sounds");
            SoundPlayer player = go.AddComponent<SoundPlayer>();
            GameObject listObject = new GameObject("General");
            // The list is made a child of the player and filled with its sounds before Initialize
            // is called last.
            listObject.transform.SetParent(go.transform, false);
            SoundList list = listObject.AddComponent<SoundList>();
            list.sounds = new[] { MakeSound("Ding", 1f, false), MakeSound("Hum", 1f, true) };
            list.poolSize = 2;
            player.Initialize();
            return player;
        }

        [Fact]
        public void PlaysAndStopsByIdAndByName()
        {
            Engine.Reset();
            SoundPlayer player = MakePlayer();
            List<int> completed = new List<int>();
            player.OnSoundComplete += id => completed.Add(id);
            Transform holder = new GameObject("Holder").transform;

            int ding = player.Play("Ding");
            int hum = player.Play("Hum", holder);
            // Each play gets its own positive id, so the two ids differ.
            Assert.True(ding > 0 && hum > 0 && ding != hum);
            Assert.True(player.IsSoundPlaying(ding));
            Assert.True(player.IsSoundPlaying("Hum"));

            player.Stop(ding);
            Assert.False(player.IsSoundPlaying(ding));
            // Stopping by id with no fade raises OnSoundComplete at once with that id.
            Assert.Equal(new[] { ding }, completed.ToArray());

            player.Stop("Hum");
            Assert.False(player.IsSoundPlaying("Hum"));
            // Stopping by name stops Hum and adds its id after Ding's.
            Assert.Equal(new[] { ding, hum }, completed.ToArray());

            // An unknown name or an empty name plays nothing and returns -1.
            Assert.Equal(-1, player.Play("NoSuchSound"));
            Assert.Equal(-1, player.Play(string.Empty, holder));
        }

        [Fact]
        public void FadesOutAndEndsByItself()
        {
            Engine.Reset();
            SoundPlayer player = MakePlayer();

            int hum = player.Play("Hum");
            // With a 0.5 s fade, Hum still counts as playing straight after Stop and has ended by
            // 0.6 s.
            player.Stop(hum, 0.5f);
            Assert.True(player.IsSoundPlaying(hum));
            Engine.RunFor(0.6f);
            Assert.False(player.IsSoundPlaying(hum));

            int ding = player.Play("Ding");
            Engine.RunFor(0.5f);
            Assert.True(player.IsSoundPlaying(ding));
            // Halfway through its 1 s clip, Ding's normalized time is about 0.5.
            Assert.InRange(player.GetNormalizedTime(ding), 0.4f, 0.6f);
            // 0.5 + 0.7 = 1.2 s, which is past the end of the 1 s clip, and Ding does not loop, so
            // it ends by itself.
            Engine.RunFor(0.7f);
            Assert.False(player.IsSoundPlaying(ding));
        }
    }
}
