/*
 * Keeps one shared instance that remembers the app's package name and sends each page shown as a
 * Pagina event carrying that name.
 */
using Microsoft.AppCenter.Analytics;

namespace LanlaRo.Platforms.Android.Analitycs
{
    /// <summary>
    /// Page tracking: each screen shown is sent as an analytics event.
    /// </summary>
    public class GAService
    {
        private static GAService instancia;
        private string aplicativo;

        public static GAService GetGASInstance()
        {
            return instancia ??= new GAService();
        }

        public void Initialize(global::Android.Content.Context context)
        {
            aplicativo = context.PackageName;
        }

        public void Track_App_Page(global::Android.Content.Context context, string pagina)
        {
            // Initialize must run first for Aplicativo to hold the package name; before that its
            // value is null.
            Analytics.TrackEvent("Pagina", new Dictionary<string, string> { { "Pagina", pagina }, { "Aplicativo", aplicativo } });
        }
    }
}
