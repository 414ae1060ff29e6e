/*
 * Callbacks, inherited by the view contracts, that show each kind of error message or report a
 * cancellation.
 */
namespace PCRCore.Views
{
    public interface IBaseView
    {
        void OnCredencialException(string msg);
        void OnValidationException(string msg);
        void OnPCRException(string msg);
        void OnServidorException(string msg);
        void OnError(string msg);
        void OnCancel();
    }
}
