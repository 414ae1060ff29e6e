namespace PCRCore.Interfaces
{
    /// <summary>
    /// Platform phone call, as FacadeTelefonia places it.
    /// </summary>
    public abstract class TelefoniaAbstract
    {
        public abstract bool MakeCall(string number, object args);
    }
}
