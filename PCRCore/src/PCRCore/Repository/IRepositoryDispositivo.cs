/*
 * Device registry calls: register with a key, look up by installation, and update the FCM
 * registration. Every call is scoped by a domain.
 */
using PCRCore.DTO;

namespace PCRCore.Repository
{
    public interface IRepositoryDispositivo
    {
        DispositivoDTO RegistraDispositivo(string chave, string instalacao, string dominio);

        DispositivoDTO ConsultaDispositivo(string instalacao, string dominio);

        RespostaGenericaDTO AtualizaRegistroFCM(string instalacao, FCMDataDTO fcm, string dominio);
    }
}
