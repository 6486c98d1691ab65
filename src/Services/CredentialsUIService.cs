using Unity;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// The registered <see cref="ICredentialsUIService" />.
    /// </summary>
    public class CredentialsUIService : ICredentialsUIService
    {
        /// <summary>
        /// Creates the service for the container.
        /// </summary>
        public CredentialsUIService(IUnityContainer container)
        {
        }
    }
}
