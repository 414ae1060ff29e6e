/*
 * Reports every unhandled exception in the app domain to App Center Crashes, once WireUpHandler
 * has subscribed.
 */
using System;
using Microsoft.AppCenter.Crashes;

namespace PCRMauiApp.Platforms.Android
{
    public class GlobalExceptionHandler
    {
        public void WireUpHandler()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                // Reporting here does not stop the process from terminating after an unhandled
                // exception.
                var ex = (Exception)args.ExceptionObject;
                Crashes.TrackError(ex);
            };
        }
    }
}
