/*
 * Pairs a volunteer's data with a domain tag in a read-only record that Json.NET builds through
 * the marked constructor.
 */
using Newtonsoft.Json;

namespace PCRCore.DTO
{
    public class DispositivoDTO
    {
        public readonly string TagDominio;
        public readonly VoluntarioDTO VoluntarioDTO;

        [JsonConstructor]
        public DispositivoDTO(VoluntarioDTO voluntarioDTO, string tagDominio)
        {
            VoluntarioDTO = voluntarioDTO;
            TagDominio = tagDominio;
        }
    }
}
