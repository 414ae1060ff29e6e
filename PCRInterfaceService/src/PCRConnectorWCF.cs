/*
 * Builds WCF clients for the PCR service from one URI, a user name, a password and four timeouts
 * given in seconds, and wraps each remote operation in a call that opens a client and disposes of
 * it. There are two ways to get a client. GetClient and GetClient_V2_16_0 create channels from a
 * ChannelFactory through GetBinding and GetEndpoint and hand them to the caller, while
 * GetTransactionService and GetTransactionService_V2_16_0 build fully configured clients for use
 * inside this class. The operation wrappers go through Chamar, which pairs a client from
 * GetTransactionService_V2_16_0 with Fechar, so no client outlives its call. Every choice between
 * HTTP and HTTPS rests on the URI's scheme prefix.
 */
using PCRInterfaceService.V2_16_0;
using PCRInterfaceService.V2_16_0.DataContracts;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PCRInterfaceService
{
    /// <summary>
    /// Holds only the settings read in the constructor, and every client is built anew from them,
    /// so one instance can serve many calls.
    /// </summary>
    public class PCRConnectorWCF
    {
        /// <summary>
        /// Its prefix, compared without case, chooses between HTTPS with transport security and
        /// Basic credentials, and plain HTTP.
        /// </summary>
        internal string serviceURI;
        internal string userName;
        internal string password;
        internal TimeSpan openTimeout;
        internal TimeSpan closeTimeout;
        internal TimeSpan sendTimeout;
        internal TimeSpan receiveTimeout;

        public PCRConnectorWCF(string serviceURI, string userName, string password, int openTimeoutSec, int closeTimeoutSec, int sendTimeoutSec, int receiveTimeoutSec)
        {
            this.serviceURI = serviceURI;
            this.userName = userName;
            this.password = password;

            // Each value is whole seconds turned into a TimeSpan, so 90 becomes 1 minute 30
            // seconds and 0 becomes a zero timeout.
            this.openTimeout = new TimeSpan(0, 0, openTimeoutSec);
            this.closeTimeout = new TimeSpan(0, 0, closeTimeoutSec);
            this.sendTimeout = new TimeSpan(0, 0, sendTimeoutSec);
            this.receiveTimeout = new TimeSpan(0, 0, receiveTimeoutSec);
        }

        /// <summary>
        /// Builds a channel through GetBinding, which carries the timeouts and the Basic credential
        /// type but none of the message-size quotas set in GetTransactionService; the user name and
        /// password go to the channel's factory, which closes when the channel does.
        /// </summary>
        public IPCRServiceWCF GetClient()
        {
            return CriarCanal(new ChannelFactory<IPCRServiceWCF>(this.GetBinding(), this.GetEndpoint()));
        }

        /// <summary>
        /// Credentials are written to the factory before CreateChannel because the factory opens on
        /// its first channel, and its credentials can't change once it is open. The Closed handler
        /// ties the factory's life to this one channel, so whoever receives the channel must close
        /// it to release both.
        /// </summary>
        private T CriarCanal<T>(ChannelFactory<T> factory)
        {
            factory.Credentials.UserName.UserName = this.userName;
            factory.Credentials.UserName.Password = this.password;
            T channel = factory.CreateChannel();
            ((ICommunicationObject)channel).Closed += (s, e) => factory.Close();
            return channel;
        }

        /// <summary>
        /// Closes a client after its call, or aborts it when it can't be closed, so that its channel
        /// and connection don't stay open.
        /// </summary>
        private static void Fechar(object client)
        {
            try { ((ICommunicationObject)client).Close(); }
            catch { ((ICommunicationObject)client).Abort(); }
        }

        /// <summary>
        /// Runs one operation on a fresh V2.16.0 client, and the finally block closes that client
        /// whether the operation returns or throws, so an exception from the operation still
        /// reaches the caller after cleanup.
        /// </summary>
        private T Chamar<T>(Func<IPCRServiceWCF_V2_16_0, T> chamada)
        {
            IPCRServiceWCF_V2_16_0 client = GetTransactionService_V2_16_0();
            try { return chamada(client); }
            finally { Fechar(client); }
        }
        /// <summary>
        /// Builds a ready client for VersaoServico, setting up its binding by hand instead of
        /// through GetBinding.
        /// </summary>
        private IPCRServiceWCF GetTransactionService()
        {
            if (this.serviceURI.ToLower().StartsWith("https"))
            {
                BasicHttpsBinding httpsBinding = new BasicHttpsBinding();
                httpsBinding.OpenTimeout = this.openTimeout;
                httpsBinding.CloseTimeout = this.closeTimeout;
                httpsBinding.SendTimeout = this.sendTimeout;
                httpsBinding.ReceiveTimeout = this.receiveTimeout;

                httpsBinding.Security.Mode = BasicHttpsSecurityMode.Transport;
                httpsBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;

                // MaxBufferSize is kept equal to MaxReceivedMessageSize because buffered transfer,
                // the binding's default, requires the two to match, and together they raise the
                // message limit to about 2 GB.
                httpsBinding.MaxReceivedMessageSize = Int32.MaxValue;
                httpsBinding.MaxBufferSize = Int32.MaxValue;
                // MaxDepth and MaxNameTableCharCount stay at the reader's usual defaults of 32 and
                // 16384, while the string, array and per-read quotas are raised to Int32.MaxValue.
                httpsBinding.ReaderQuotas.MaxDepth = 32;
                httpsBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxNameTableCharCount = 16384;

                EndpointAddress endpointAddress = new EndpointAddress(this.serviceURI);
                // The object initializer sets the user name and password on the client's
                // credentials right after construction.
                return new PCRServiceClient(httpsBinding, endpointAddress)
                {
                    ClientCredentials =
                   {
                        UserName = { UserName = this.userName, Password = this.password }
                    }
                };
            }

            // The plain-HTTP branch repeats the same timeouts and quotas but leaves security at
            // the binding's default.
            BasicHttpBinding httpBinding = new BasicHttpBinding();
            httpBinding.OpenTimeout = this.openTimeout;
            httpBinding.CloseTimeout = this.closeTimeout;
            httpBinding.SendTimeout = this.sendTimeout;
            httpBinding.ReceiveTimeout = this.receiveTimeout;

            httpBinding.MaxReceivedMessageSize = Int32.MaxValue;
            httpBinding.MaxBufferSize = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxDepth = 32;
            httpBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxNameTableCharCount = 16384;

            EndpointAddress endpoint = new EndpointAddress(this.serviceURI);
            return new PCRServiceClient(httpBinding, endpoint);
        }
        /// <summary>
        /// Timeouts are applied here after the scheme choice, so GetHttpsBinding and GetHttpBinding
        /// both return bindings that otherwise keep default timeouts and quotas.
        /// </summary>
        internal Binding GetBinding()
        {
            Binding result;
            if (this.serviceURI.ToLower().StartsWith("https"))
            {
                result = this.GetHttpsBinding();
            }
            else
            {
                result = this.GetHttpBinding();
            }
            result.OpenTimeout = this.openTimeout;
            result.CloseTimeout = this.closeTimeout;
            result.SendTimeout = this.sendTimeout;
            result.ReceiveTimeout = this.receiveTimeout;
            return result;
        }

        internal BasicHttpBinding GetHttpBinding()
        {
            return new BasicHttpBinding();
        }

        /// <summary>
        /// Transport mode with Basic sends the user name and password as an HTTP Authorization
        /// header inside the TLS connection.
        /// </summary>
        internal BasicHttpsBinding GetHttpsBinding()
        {
            return new BasicHttpsBinding
            {
                Security =
                {
                    Mode = BasicHttpsSecurityMode.Transport,
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Basic
                    }
                }
            };
        }

        internal EndpointAddress GetEndpoint()
        {
            return new EndpointAddress(this.serviceURI);
        }

        /// <summary>
        /// Opens a new client for each call and closes it after the call.
        /// </summary>
        public string VersaoServico()
        {
            // The client comes from GetTransactionService, so this call gets the enlarged quotas
            // that GetClient's channels lack.
            IPCRServiceWCF client = GetTransactionService();
            try { return client.VersaoServico(); }
            finally { Fechar(client); }
        }

        #region Versão Frm 2.16.0

        /// <summary>
        /// Follows the same factory path as GetClient but for the V2.16.0 contract, and the
        /// returned channel is the caller's to close.
        /// </summary>
        public IPCRServiceWCF_V2_16_0 GetClient_V2_16_0() {
            return CriarCanal(new ChannelFactory<IPCRServiceWCF_V2_16_0>(this.GetBinding(), this.GetEndpoint()));
        }
        /// <summary>
        /// Mirrors GetTransactionService line for line except for the client type, so a change to
        /// quotas or security in one should be made in both.
        /// </summary>
        private IPCRServiceWCF_V2_16_0 GetTransactionService_V2_16_0() {
            if (this.serviceURI.ToLower().StartsWith("https")) {
                BasicHttpsBinding httpsBinding = new BasicHttpsBinding();
                httpsBinding.OpenTimeout = this.openTimeout;
                httpsBinding.CloseTimeout = this.closeTimeout;
                httpsBinding.SendTimeout = this.sendTimeout;
                httpsBinding.ReceiveTimeout = this.receiveTimeout;

                httpsBinding.Security.Mode = BasicHttpsSecurityMode.Transport;
                httpsBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;

                httpsBinding.MaxReceivedMessageSize = Int32.MaxValue;
                httpsBinding.MaxBufferSize = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxDepth = 32;
                httpsBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                httpsBinding.ReaderQuotas.MaxNameTableCharCount = 16384;

                EndpointAddress endpointAddress = new EndpointAddress(this.serviceURI);
                return new PCRServiceClient_V2_16_0(httpsBinding, endpointAddress) {
                    ClientCredentials =
                   {
                        UserName = { UserName = this.userName, Password = this.password }
                    }
                };
            }

            BasicHttpBinding httpBinding = new BasicHttpBinding();
            httpBinding.OpenTimeout = this.openTimeout;
            httpBinding.CloseTimeout = this.closeTimeout;
            httpBinding.SendTimeout = this.sendTimeout;
            httpBinding.ReceiveTimeout = this.receiveTimeout;

            httpBinding.MaxReceivedMessageSize = Int32.MaxValue;
            httpBinding.MaxBufferSize = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxDepth = 32;
            httpBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            httpBinding.ReaderQuotas.MaxNameTableCharCount = 16384;

            EndpointAddress endpoint = new EndpointAddress(this.serviceURI);
            return new PCRServiceClient_V2_16_0(httpBinding, endpoint);
        }

        /// <summary>
        /// Each wrapper below creates a new client for that one call and closes it after. Errors
        /// reported by the service come back in the response's Erro field, while transport failures
        /// surface as exceptions.
        /// </summary>
        public DCRespRegistraDispositivo RegistraDispositivo(string chave, string instalacao) {
            // The lambda captures chave and instalacao, so Chamar needs no knowledge of each
            // operation's parameters.
            return Chamar(client => client.RegistraDispositivo(chave, instalacao));
        }

        public DCRespConsultaDispositivo ConsultaDispositivo(string instalacao) {
            return Chamar(client => client.ConsultaDispositivo(instalacao));
        }

        public DCRespGenericaPCR AtualizaRegistroFCM(string instalacao, DCFCMData fcm) {
            return Chamar(client => client.AtualizaRegistroFCM(instalacao, fcm));
        }

        public DCRespGenericaPCR ConfirmaPCR(string instalacao, int codPaciente) {
            return Chamar(client => client.ConfirmaPCR(instalacao, codPaciente));
        }

        /// <summary>
        /// Unlike the other PCR steps, the response carries Info with patient, location and contact
        /// details besides Erro.
        /// </summary>
        public DCRespAceitaPCR AceitaPCR(string instalacao, int codPaciente) {
            return Chamar(client => client.AceitaPCR(instalacao, codPaciente));
        }

        public DCRespGenericaPCR ACaminhoPCR(string instalacao, int codPaciente) {
            return Chamar(client => client.ACaminhoPCR(instalacao, codPaciente));
        }

        public DCRespGenericaPCR RecusaPCR(string instalacao, int codPaciente) {
            return Chamar(client => client.RecusaPCR(instalacao, codPaciente));
        }

        public DCRespGenericaPCR DesistePCR(string instalacao, int codPaciente) {
            return Chamar(client => client.DesistePCR(instalacao, codPaciente));
        }

        public DCRespGenericaPCR NoLocalPCR(string instalacao, int codPaciente) {
            // Like ConfirmaPCR through DesistePCR, this returns a response that holds nothing
            // beyond Erro.
            return Chamar(client => client.NoLocalPCR(instalacao, codPaciente));
        }

        #endregion
    }
}
