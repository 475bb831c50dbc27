/*
 * Sound playback that a platform supplies; the host registers one with DependencyService.
 */
namespace iPartnerApp
{
    public interface ISoundPlay
    {
        void PlaySound2();
    }
}
