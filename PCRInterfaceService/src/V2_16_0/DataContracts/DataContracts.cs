using System;
using System.Runtime.Serialization;

namespace PCRInterfaceService.V2_16_0.DataContracts
{
    /// <summary>
    /// Service-side error; Codigo holds the values listed in eCodigoMensagem.
    /// </summary>
    [DataContract]
    public class DCErro
    {
        [DataMember]
        public String Mensagem { set; get; }

        [DataMember]
        public int Codigo { set; get; }
    }

    [DataContract]
    public class DCFCMData
    {
        [DataMember]
        public string Identificador { set; get; }

        /// <summary>
        /// Identificador único para cada dispositivo que instala o app para receber notificações
        /// Cada app, ao ser instalado pleo usuário, gera um identificador único no FCM que deve ser enviado 
        /// ao serviço central para direcionamento das notificações
        /// Para mais informaçãoes:
        /// https://developer.android.com/reference/com/google/firebase/messaging/FirebaseMessaging
        /// </summary>
        [DataMember]
        public string FCMRegistrationID { set; get; }
    }

    [DataContract]
    public class DCInfoPCR
    {
        [DataMember]
        public DCPaciente Paciente { set; get; }

        [DataMember]
        public DCLocal Local { set; get; }

        /// <summary>
        /// Optional members may be absent from the message and then stay null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Solicitante { set; get; }

        [DataMember(IsRequired = false)]
        public string TelefoneCentral { set; get; }
    }

    [DataContract]
    public class DCLocal
    {
        /// <summary>
        /// Decimal keeps the coordinates exact through serialization.
        /// </summary>
        [DataMember]
        public decimal Latitude { set; get; }

        [DataMember]
        public decimal Longitude { set; get; }

        /// <summary>
        /// Quando o endereço não é informado, o servidor deve processar e buscar o endereço usando a API do GoogleMaps.
        /// Ao processar o endereço, é informado o endereço e as novas coordenadas ajustadas
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Endereco { set; get; }
    }

    [DataContract]
    public class DCPaciente
    {
        [DataMember]
        public string Nome { set; get; }

        /// <summary>
        /// Age is sent as text, not as a number.
        /// </summary>
        [DataMember]
        public string Idade { set; get; }

        [DataMember(IsRequired = false)]
        public string Sexo { set; get; }
    }

    /// <summary>
    /// Every response type carries Erro; callers check it before reading the other members.
    /// </summary>
    [DataContract]
    public class DCRespAceitaPCR
    {
        [DataMember]
        public DCErro Erro { set; get; }

        [DataMember]
        public DCInfoPCR Info { set; get; }
    }

    [DataContract]
    public class DCRespConsultaDispositivo
    {
        [DataMember]
        public DCErro Erro { set; get; }

        [DataMember]
        public DCVoluntario Voluntario { set; get; }
    }

    [DataContract]
    public class DCRespGenericaPCR
    {
        [DataMember]
        public DCErro Erro { set; get; }
    }

    [DataContract]
    public class DCRespRegistraDispositivo
    {
        [DataMember]
        public DCErro Erro { set; get; }

        [DataMember]
        public DCVoluntario Voluntario { set; get; }
    }

    /// <summary>
    /// The volunteer returned after registering or looking up a device; FCMTopico is the topic the
    /// app subscribes to for notifications.
    /// </summary>
    [DataContract]
    public class DCVoluntario
    {
        [DataMember]
        public String Nome { set; get; }

        [DataMember]
        public String DDD { set; get; }

        [DataMember]
        public String Celular { set; get; }

        [DataMember]
        public String FCMTopico { set; get; }

        [DataMember]
        public String Central { set; get; }
    }

}
