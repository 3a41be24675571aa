// Tests: J14 the QA test panel's tapper: QATest (as QATestUIController starts it) drags and taps random
// items of the area through DPInput.HandleFakeTouch, chain after chain, and stops when the area saves; the panel
// (the host's prefab) runs its menus from taps.
using System;
using System.IO;
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class QATestTests
    {
        [Fact]
        public void RandomDragsRunThroughFakeTouchesUntilTheAreaSaves()
        {
            InQAFolder(town =>
            {
                TownStartWorld.PlayFromStart();
                // Any of the area's items may be the one the tapper picks.
                ItemBase[] items = LocalSceneManager.Instance.ActiveItems.ToArray();
                Vector3[] starts = items.Select(i => i.transform.position).ToArray();

                // The tapper's picks are random; a fixed seed makes each run the same.
                UnityEngine.Random.InitState(7);
                QATest qaTest = new GameObject("QATest").AddComponent<QATest>();
                qaTest.StartTest();
                Assert.True(qaTest.IsRunning);
                bool moved = false;
                for (int i = 0; i < 300 && !moved; i++)
                {
                    Engine.Frame();
                    moved = items.Where((item, n) => item.transform.position != starts[n]).Any();
                }
                Engine.RunFor(6f);

                Assert.True(moved, "the tapper moved no item");
                Assert.True(town.World.Log.Count(l => l.StartsWith("Drag ") || l.StartsWith("Tap ")) >= 2);

                // The game losing focus saves the area, which stops the tapper.
                int logged = town.World.Log.Count;
                Engine.SendApplicationMessage("OnApplicationFocus", false);
                Assert.False(qaTest.IsRunning, string.Join("\n", town.World.Log.Skip(logged)));
                Assert.True(File.Exists(TownStartWorld.SaveFile));
            });
        }

        /// <summary>
        /// The host's panel (Managers/QATestManager), opened as the host's `qa` line opens it; its menus run from taps on
        /// their screen points: spawn the Street's items, start and stop the tapper, go to House1.
        /// </summary>
        [Fact]
        public void PanelMenusSpawnStartTheTapperAndLoadAScene()
        {
            InQAFolder(town =>
            {
                TownStartWorld.PlayFromStart();
                QATestUIController.Instance.ToggleQAUI();
                int items = LocalSceneManager.Instance.ActiveItems.Count(i => i.gameObject.activeInHierarchy);
                TownTestKit.Tap(QATestPanel.ButtonPoint(1));
                TownTestKit.Tap(QATestPanel.ButtonPoint(0));
                Assert.True(LocalSceneManager.Instance.ActiveItems.Count(i => i.gameObject.activeInHierarchy) > items);
                // The spawned lucky bag, empty, stands open as one that the area loads does.
                Assert.False(UnityEngine.Object.FindObjectOfType<StreetLuckyBag>().transform.Find("Closed").gameObject.activeSelf);

                TownTestKit.Tap(QATestPanel.ButtonPoint(0));
                TownTestKit.Tap(QATestPanel.ButtonPoint(0));
                QATest qaTest = UnityEngine.Object.FindObjectOfType<QATest>();
                Assert.True(qaTest.IsRunning);
                Engine.RunFor(3f);
                Assert.Contains(town.World.Log, l => l.StartsWith("Drag "));
                TownTestKit.Tap(QATestPanel.ButtonPoint(0));
                Assert.False(qaTest.IsRunning);

                TownTestKit.Tap(QATestPanel.TogglePoint);
                TownTestKit.Tap(QATestPanel.ButtonPoint(2));
                TownTestKit.Tap(QATestPanel.ButtonPoint(1));
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene("House1")));
            });
        }

        /// <summary>Runs a test in a started Town whose working folder (where the tapper writes its session log) is a fresh one.</summary>
        private static void InQAFolder(Action<TownStartWorld> test)
        {
            string workingDirectory = Directory.GetCurrentDirectory();
            string qaFolder = Path.Combine(Path.GetTempPath(), "town-qa-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(qaFolder);
            Directory.SetCurrentDirectory(qaFolder);
            try
            {
                using (TownStartWorld town = new TownStartWorld())
                {
                    test(town);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(workingDirectory);
                try { Directory.Delete(qaFolder, true); } catch (IOException) { }
            }
        }
    }
}
