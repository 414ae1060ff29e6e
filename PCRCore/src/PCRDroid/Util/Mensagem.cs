/*
 * Shows a long toast on the application context, cutting text over 180 characters to its first
 * 180; null passes through unchanged.
 */
namespace PCRDroid.Util
{
    static class Mensagem
    {
        public static void Aviso(string texto)
        {
            texto = (texto != null && texto.Length > 180 ? texto.Substring(0, 180) : texto);
            Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, texto, Android.Widget.ToastLength.Long);
            toast.Show();
        }
    }
}
