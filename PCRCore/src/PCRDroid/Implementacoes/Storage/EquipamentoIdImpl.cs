/*
 * Produces a device identifier, preferring Build.Serial and falling back to the Android ID from
 * the secure settings when the serial is blank, equals Build.Unknown or equals "0".
 */
using Android.App;
using Android.OS;
using Android.Provider;
using Android.Util;
using Microsoft.AppCenter.Crashes;
using PCRCore.Interfaces;
using System;

namespace PCRDroid.Implementacoes.Storage {
    class EquipamentoIdImpl : IEquipamentoId {
        public string GetIdentificadorEquipamento() {
            var identificadorEquipamento = Build.Serial; //funciona ate 7.0

            if (string.IsNullOrWhiteSpace(identificadorEquipamento)
                || identificadorEquipamento == Build.Unknown || identificadorEquipamento == "0") {
                try {
                    identificadorEquipamento = Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
                }
                catch (Exception e) {
                    // If reading the Android ID fails, the unusable serial (possibly null or "0")
                    // is returned as is, so callers must cope with it.
                    Crashes.TrackError(e);
                    Log.Warn("DeviceInfo", "Unable to get id: " + e.ToString());
                }
            }
            return identificadorEquipamento;
        }
    }
}
