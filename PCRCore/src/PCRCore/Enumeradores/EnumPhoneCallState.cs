/*
 * Phone call status with two values: Disconnected is 0 and Connected is 1.
 */
namespace PCRCore.Enumeradores
{
    public enum EnumPhoneCallState
    {
        Disconnected,
        Connected
    }
}
