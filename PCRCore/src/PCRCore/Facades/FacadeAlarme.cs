/*
 * Holds one media player, set by Carrega, and passes alarm start and stop calls straight to it
 * with their arguments unchanged. Carrega must run first, because the field starts null.
 */
using System;

using PCRCore.Interfaces;


namespace PCRCore.Facades
{
    public static class FacadeAlarme
    {
        private static IMediaPlayer mediaPlayer;

        public static void Carrega(IMediaPlayer mediaPlayer)
        {
            FacadeAlarme.mediaPlayer = mediaPlayer;
        }

        public static void LigaAlarmeAtendePCR(Boolean loop, object arg, object arg1)
        {
            mediaPlayer.LigaAlarmeAtendePCR(loop, arg, arg1);
        }
        public static void DesligaAlarmeAtendePCR(Object arg)
        {
            mediaPlayer.DesligaAlarmeAtendePCR(arg);
        }
    }
}
