/*
 * Loads the app settings from a JSON resource embedded in the assembly that defines AppSettings,
 * and keeps the result in a static property.
 */
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace PCRCore.BLL.Settings
{
    public static class SettingsManager
    {
        public static AppSettings Settings { get; private set; }

        public static void InicializaSettingsManager()
        {
            if (Settings == null)
            {
                Settings = new AppSettings();
            }


            // If the resource is absent, Settings keeps either its earlier value or the default
            // created above, so it is never left null.
            Stream stream = Assembly.GetAssembly(typeof(AppSettings)).GetManifestResourceStream("PCRMauiApp.appsettings.json");
            if (stream == null) return;
            using (var reader = new StreamReader(stream))
            {
                Settings = JsonConvert.DeserializeObject<AppSettings>(reader.ReadToEnd());
            }
        }
    }
}
