/*
 * Sets pt-BR for the current thread and as the default for threads started later, and keeps the
 * instance id in storage under one fixed key.
 */
using System.Globalization;

namespace PCRCore.Facades
{
    public static class FacadeUtilidades
    {
        private const string KeyInstanceID = "InstanceID";

        public static void SetCultureInfo()
        {
            var cultura = new CultureInfo("pt-BR");
            // The Default properties only cover threads started later, so the current thread needs
            // its own two assignments below.
            CultureInfo.DefaultThreadCurrentCulture = cultura;
            CultureInfo.DefaultThreadCurrentUICulture = cultura;
            CultureInfo.CurrentCulture = cultura;
            CultureInfo.CurrentUICulture = cultura;
        }

        public static void SalvaInstanceID(string id)
        {
            FacadeStorageProvider.Salvar(id, KeyInstanceID);
        }

        public static string RecuperaInstanceID()
        {
            return FacadeStorageProvider.Recuperar<string>(KeyInstanceID);
        }
    }
}
