/*
 * Holds a volunteer's name, area code, phone number, FCM topic and central as read-only fields,
 * set through the constructor Json.NET uses.
 */
using Newtonsoft.Json;

namespace PCRCore.DTO
{
    public class VoluntarioDTO
    {
        public readonly string Nome;
        public readonly string DDD;
        public readonly string Celular;
        public readonly string FCMTopico;
        public readonly string Central;

        /// <summary>
        /// Leaves every field null, because readonly fields can only be set in a constructor.
        /// </summary>
        public VoluntarioDTO() { }

        [JsonConstructor]
        public VoluntarioDTO(string nome, string dDD, string celular, string fCMTopico, string central)
        {
            Nome = nome;
            DDD = dDD;
            Celular = celular;
            FCMTopico = fCMTopico;
            Central = central;
        }
    }
}
