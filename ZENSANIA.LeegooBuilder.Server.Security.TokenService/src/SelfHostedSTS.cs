using System;
using System.IdentityModel.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;

using ZENSANIA.LeegooBuilder.Common.Security;

namespace ZENSANIA.LeegooBuilder.Server.Security.TokenService
{
    /// <summary>
    /// Represents a self-hosted STS instance.
    /// </summary>
    public class SelfHostedSTS: IDisposable
    {
        private bool _disposed;

        #region Properties

        /// <summary>
        /// Gets or sets the service host.
        /// </summary>
        /// <value>
        /// The service host.
        /// </value>
        public WSTrustServiceHost ServiceHost
        {
            get;
            private set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelfHostedSTS"/> class.
        /// </summary>
        /// <param name="serviceUri">The service URI.</param>
        /// <param name="tokenLifeTime">The token life time.</param>
        public SelfHostedSTS(string serviceUri, TimeSpan tokenLifeTime)
        {
            // The configuration sets the lifetime of every issued token.
            ServiceHost = new WSTrustServiceHost(new LeegooBuilderSecurityTokenServiceConfiguration(tokenLifeTime), new Uri[] { new Uri(serviceUri) });

            // Create service endpoints
            var userNameBinding = new WS2007HttpBinding();
            var windowsBinding = new WS2007HttpBinding();
            var mexBinding = MetadataExchangeBindings.CreateMexHttpBinding();

            ServiceHost.AddServiceEndpoint(typeof(IWSTrust13SyncContract), userNameBinding, "IWSTrust13_UserName");
            ServiceHost.AddServiceEndpoint(typeof(IWSTrust13SyncContract), windowsBinding, "IWSTrust13_Windows");

            // Configure the service binding
            userNameBinding.Security.Mode = SecurityMode.Message;
            // Without a security context session every request carries its own credentials, so the
            // two endpoints keep no session state between token requests.
            userNameBinding.Security.Message.EstablishSecurityContext = false;
            userNameBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;

            windowsBinding.Security.Mode = SecurityMode.Message;
            windowsBinding.Security.Message.EstablishSecurityContext = false;
            windowsBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;

            // Configure service behaviors
            var serviceCredentials = new ServiceCredentials();

            // Hands credential handling to the identity configuration of the token service instead
            // of the plain WCF settings.
            serviceCredentials.UseIdentityConfiguration = true;
            // Both message-security endpoints depend on this certificate to secure their messages,
            // so it must be usable before Open.
            serviceCredentials.ServiceCertificate.Certificate = Certificates.Sign;

            // Turns off exception details in faults so clients get generic faults. First() throws
            // if the host holds no ServiceDebugBehavior; ServiceHost adds one by default.
            ServiceHost.Description.Behaviors.OfType<ServiceDebugBehavior>().First().IncludeExceptionDetailInFaults = false;
            // Publishes the service metadata over HTTP GET at the base address.
            ServiceHost.Description.Behaviors.OfType<ServiceMetadataBehavior>().First().HttpGetEnabled = true;
            ServiceHost.Description.Behaviors.Add(serviceCredentials);


            // Always attaches a principal to each call, even when no role check asks for it.
            ServiceHost.Description.Behaviors.OfType<ServiceAuthorizationBehavior>().First().PrincipalPermissionMode = PrincipalPermissionMode.Always;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="SelfHostedSTS"/> is reclaimed by garbage collection.
        /// </summary>
        ~SelfHostedSTS()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer only repeats the flag check, so skipping it loses nothing.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> To release both managed and unmanaged resources;
        /// <c>false</c> To release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            // Closes ServiceHost when disposing so that its listeners are released.
            if (disposing && ServiceHost != null)
            {
                if (ServiceHost.State == CommunicationState.Faulted)
                {
                    ServiceHost.Abort();
                }
                else
                {
                    ServiceHost.Close();
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        public void Open()
        {
            ServiceHost.Open();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            ServiceHost.Close();
        }

        #endregion
    }
}
