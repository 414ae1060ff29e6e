namespace PCRMauiApp
{
    /// <summary>
    /// The MAUI application that MauiProgram names; the screens themselves are Android activities.
    /// </summary>
    public class App : Microsoft.Maui.Controls.Application
    {
    }
}
