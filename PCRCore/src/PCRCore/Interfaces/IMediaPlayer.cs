/*
 * Starts and stops the alarm for answering a PCR, using untyped arguments throughout.
 */
namespace PCRCore.Interfaces
{
    public interface IMediaPlayer
    {
        object LigaAlarmeAtendePCR(bool loop, object arg, object arg2);
        void DesligaAlarmeAtendePCR(object arg);
    }
}
