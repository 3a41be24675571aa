/*
 * Music player contract with an Instantiate call and a bool switch between day and night.
 */
namespace DRATEREX.Town.Core
{
    public interface IMusicPlayer
    {
        void Instantiate();
        void ToggleDayNight(bool day);
    }
}
