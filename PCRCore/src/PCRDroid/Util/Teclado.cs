/*
 * Hides the soft keyboard for an activity, reporting any failure instead of throwing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Microsoft.AppCenter.Crashes;

namespace PCRDroid.Util
{
    public static class Teclado
    {
        public static void EsconderTeclado(Activity activity)
        {
            try
            {
                InputMethodManager inputManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                // With nothing focused, a new View stands in, so there is still a view to read a
                // window token from.
                var v = activity.CurrentFocus ?? new Android.Views.View(activity);
                inputManager.HideSoftInputFromWindow(v.WindowToken, 0);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Android.Util.Log.Info("PCR", "Esconde teclado");
            }
        }
    }
}
