/*
 * Launcher activity with the splash theme that immediately starts MainActivity, and NoHistory
 * keeps it off the back stack. If the start throws, the error goes to App Center Crashes and its
 * message is shown in an error dialog.
 */
using Android.App;
using Android.Content.PM;
using Microsoft.AppCenter.Crashes;
using PCRDroid.Util;

namespace PCRDroid.Interface.Activitys {
    [Activity(Theme = "@style/SplashTheme", MainLauncher = true, NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Android.App.Activity {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            try {
                StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity)));
            }
            catch (Exception e) {
                Crashes.TrackError(e);
                Dialogs.Erro(e.Message);
                return;
            }

        }

    }
}
