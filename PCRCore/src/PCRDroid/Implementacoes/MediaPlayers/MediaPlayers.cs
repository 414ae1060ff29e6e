/*
 * Keeps one MediaPlayer and context from Carrega and plays the alarm through them, looping or
 * once, until stopped.
 */
using Android.Content;
using Android.Media;

namespace PCRDroid.Implementacoes.MediaPlayers
{
    /// <summary>
    /// The case alarm: the device's default alarm sound. Calls before Carrega do nothing.
    /// </summary>
    public static class MediaPlayers
    {
        private static MediaPlayer player;
        private static Context context;

        public static void Carrega(MediaPlayer mediaPlayer, Context ctx)
        {
            player = mediaPlayer;
            context = ctx;
        }

        public static void LigaAlarmeAtendePCR(bool loop)
        {
            if (player == null) return;
            // Reset returns the player to idle, which SetDataSource needs, so the alarm can start
            // again after an earlier play.
            player.Reset();
            player.SetDataSource(context, RingtoneManager.GetDefaultUri(RingtoneType.Alarm));
            player.Looping = loop;
            // Prepare is synchronous and blocks the calling thread until the sound is ready.
            player.Prepare();
            player.Start();
        }

        public static void DesligaAlarmeAtendePCR()
        {
            if (player?.IsPlaying == true)
                player.Stop();
        }
    }
}
