// Stand-in for the Unity engine: the UnityEngine.Playables namespace. src/ only imports it (no member is called),
// so it is declared empty.
namespace UnityEngine.Playables
{
}
