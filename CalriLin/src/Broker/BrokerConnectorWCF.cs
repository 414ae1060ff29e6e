/*
 * Builds WCF clients for the broker service from a URI, a user name, a password and four timeouts
 * given in seconds. GetBinding chooses an HTTPS binding with Basic transport credentials when the
 * URI starts with "https" (in any letter case), and a plain HTTP binding otherwise; it then
 * applies the stored timeouts. GetEndpoint wraps the URI, and both GetClient and
 * GetTransactionService combine that endpoint with a binding. ConsultaServidor builds a fresh
 * client through GetTransactionService on each call and closes it before returning.
 */
using System;
using System.ServiceModel;

namespace CalriLin.Broker
{

    public class BrokerConnectorWCF
    {
        /// <summary>
        /// The scheme prefix of this URI decides both the binding type and, in
        /// GetTransactionService, whether credentials are attached.
        /// </summary>
        internal String serviceURI;
        internal String userName;
        internal String password;

        /// <summary>
        /// Each timeout is built once in the constructor and copied onto every binding that
        /// GetBinding creates.
        /// </summary>
        internal TimeSpan openTimeout;
        internal TimeSpan closeTimeout;
        internal TimeSpan sendTimeout;
        internal TimeSpan receiveTimeout;

        public BrokerConnectorWCF(string serviceURI, string userName, string password, int openTimeoutSec, int closeTimeoutSec, int sendTimeoutSec, int receiveTimeoutSec)
        {
            this.serviceURI = serviceURI;
            this.userName = userName;
            this.password = password;

            // Only the seconds argument is set, and TimeSpan normalises larger values, so 90
            // becomes 00:01:30.
            openTimeout = new TimeSpan(0, 0, openTimeoutSec);
            closeTimeout = new TimeSpan(0, 0, closeTimeoutSec);
            sendTimeout = new TimeSpan(0, 0, sendTimeoutSec);
            receiveTimeout = new TimeSpan(0, 0, receiveTimeoutSec);
        }

        /// <summary>
        /// Returns a raw channel whose factory carries the user name and password; the caller owns
        /// the channel and must close it, which closes its factory too.
        /// </summary>
        public IBroker GetClient()
        {
            ChannelFactory<IBroker> factory = new ChannelFactory<IBroker>(GetBinding(), GetEndpoint());
            factory.Credentials.UserName.UserName = userName;
            factory.Credentials.UserName.Password = password;
            IBroker channel = factory.CreateChannel();
            ((ICommunicationObject)channel).Closed += (s, e) => factory.Close();
            return channel;
        }

        private IBroker GetTransactionService()
        {
            BrokerServiceClient service = new BrokerServiceClient(GetBinding(), GetEndpoint());
            // This is the same prefix test that GetBinding uses, so an http URI gets a plain
            // binding and no credentials.
            if (serviceURI.ToLower().StartsWith("https"))
            {
                service.ClientCredentials.UserName.UserName = userName;
                service.ClientCredentials.UserName.Password = password;
            }

            return service;
        }

        internal System.ServiceModel.Channels.Binding GetBinding()
        {
            System.ServiceModel.Channels.Binding binding;

            if (serviceURI.ToLower().StartsWith("https"))
                binding = GetHttpsBinding();
            else
                binding = GetHttpBinding();
               
            // The timeouts are applied after the binding is chosen, so HTTP and HTTPS bindings
            // both receive them.
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;

            return binding;
        }

        internal BasicHttpBinding GetHttpBinding()
        {
            return new BasicHttpBinding();
        }

        internal BasicHttpsBinding GetHttpsBinding()
        {
            BasicHttpsBinding binding = new BasicHttpsBinding();
            // Transport mode with the Basic credential type sends the user name and password set
            // on the client as an HTTP Basic header over TLS.
            binding.Security.Mode = BasicHttpsSecurityMode.Transport;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            return binding;
        }

        internal EndpointAddress GetEndpoint()
        {
            return new EndpointAddress(serviceURI);
        }

        /// <summary>
        /// Opens a new client on every call and closes it after the call, or aborts it when it
        /// can't be closed.
        /// </summary>
        public DCServidor ConsultaServidor(String dominio)
        {
            IBroker service = this.GetTransactionService();
            try
            {
                return service.ConsultaServidor(dominio);
            }
            finally
            {
                // Close can throw on a faulted channel; Abort then tears the channel down, and any
                // exception from the call itself still propagates.
                try { ((ICommunicationObject)service).Close(); }
                catch { ((ICommunicationObject)service).Abort(); }
            }
        }
    }
}
