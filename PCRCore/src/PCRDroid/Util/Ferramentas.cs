/*
 * Holds two helpers shared by the UI code. One sends a local broadcast for in-app update events.
 * The other is the foreground check that Dialogs and Fragments use to skip UI work while the app
 * is in the background.
 */
using Android.App;
using Android.Content;
using LocalBroadcast = AndroidX.LocalBroadcastManager;
using Microsoft.AppCenter.Crashes;

namespace PCRDroid.Util
{
    internal static class Ferramentas
    {
        internal static readonly string Atualizacao = "Atualizacao";

        /// <summary>
        /// Receivers must register for the Atualizacao action through LocalBroadcastManager and
        /// read the int extra named tipo. The broadcast stays inside the app.
        /// </summary>
        internal static void EnviaBroadcast(int tipo)
        {
            Intent it = new Intent(Atualizacao);
            it.PutExtra("tipo", tipo);
            LocalBroadcast.Content.LocalBroadcastManager.GetInstance(Application.Context).SendBroadcast(it);

        }

        /// <summary>
        /// Returns false as soon as any listed process has foreground importance. When the system
        /// gives no list, MainActivity.IsActive decides. Any exception, an empty list, or a list
        /// with no foreground process yields true.
        /// </summary>
        internal static bool AppIsMinimized(Context context)
        {
            try
            {
                var pids = ((ActivityManager)context.GetSystemService(Context.ActivityService))?.RunningAppProcesses;

                if (pids != null)
                {
                    foreach (ActivityManager.RunningAppProcessInfo pid in pids)
                    {
                        if (pid.Importance == Importance.Foreground)
                            return false;
                    }
                }
                else
                {
                    if (MainActivity.IsActive == true)
                        return false;
                }
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                Android.Util.Log.Info("PCR", "AppIsMinimized " + ex.Message);
            }
            return true;
        }

    }
}
