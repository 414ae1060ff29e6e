/*
 * Passes culture setup, and saving or reading the stored instance ID, straight through to
 * FacadeUtilidades with no logic of its own.
 */
using PCRCore.Facades;

namespace PCRDroid.Stubs
{
    public static class StubUtilidades
    {
        public static void SetCultureInfo()
        {
            FacadeUtilidades.SetCultureInfo();
        }

        public static void SalvaInstanceID(string id)
        {
            FacadeUtilidades.SalvaInstanceID(id);
        }

        public static string RecuperaInstanceID()
        {
            return FacadeUtilidades.RecuperaInstanceID();
        }
    }
}
