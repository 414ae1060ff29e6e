/*
 * Starts App Center with analytics and crash reporting when settings enable either, then sends
 * handled errors and named events, each with two string properties.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PCRCore.BLL.Settings;
using PCRCore.Interfaces;

namespace PCRCore.Util
{
    /// <summary>
    /// App Center reporting: crashes and analytics events, each with where it came from.
    /// </summary>
    public static class BaseAppCenter
    {
        public static void Inicializa(INetworkConnection networkConnection, string chave)
        {
            // One Start call registers both services when either setting is on; with both settings
            // off nothing starts.
            if (SettingsManager.Settings.AppCenterAnalyticsActivated || SettingsManager.Settings.AppCenterCrashesActivated)
                AppCenter.Start(chave, typeof(Analytics), typeof(Crashes));
        }

        public static void AppCrash(Exception ex, string origem = "", string detalhe = "")
        {
            // Empty origem and detalhe are still sent, as empty property values.
            Crashes.TrackError(ex, new Dictionary<string, string> { { "Origem", origem }, { "Detalhe", detalhe } });
        }

        public static void AppAnalytic(string evento, string mensagem, string detalhe)
        {
            Analytics.TrackEvent(evento, new Dictionary<string, string> { { "Mensagem", mensagem }, { "Detalhe", detalhe } });
        }
    }
}
