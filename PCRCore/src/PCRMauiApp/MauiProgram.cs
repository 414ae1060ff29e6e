
/*
 * Builds the MAUI app with App as its root and registers two OpenSans fonts.
 */
namespace PCRMauiApp
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .ConfigureFonts(fonts =>
                {
                    // The first argument names the font file; the second is the alias used as
                    // FontFamily.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                });


            return builder.Build();
        }
    }

    /// <summary>
    /// Exposes the generated Android resource constants under this namespace by inheriting from
    /// them.
    /// </summary>
    public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant { }
}
