namespace PCRCore.DTO
{
    /// <summary>
    /// Identificação do dispositivo cliente (celular)
    /// </summary>
    public class FCMDataDTO
    {
        /// <summary>
        /// Identificador do dispositivo
        /// </summary>
        public readonly string Identificador;

        /// <summary>
        /// Registration Id - Firebase Server Registration
        /// </summary>
        public readonly string FCMRegistrationID;

        /// <summary>
        /// Pairs the device identifier with its Firebase registration token; neither value is
        /// checked.
        /// </summary>
        public FCMDataDTO(string identificador, string fCMRegistrationID)
        {
            Identificador = identificador;
            FCMRegistrationID = fCMRegistrationID;
        }
    }
}
