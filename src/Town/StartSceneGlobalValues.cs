/*
 * Sound names for the start scene, passed to SoundPlayer.Play.
 */
using UnityEngine;

namespace DRATEREX.Town
{
    public class StartSceneGlobalValues
    {
        public const string SoundPlayButton = "StartButton";
        public const string SoundLogo = "Start_LogoFallDown";
    }

}
