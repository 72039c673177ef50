using System.ServiceModel;

namespace Zentafen.LicenseWCFService
{
    /// <summary>
    /// This interface defines a license server that allows clients to request a license from a pool of licenses.
    /// </summary>
    [ServiceContract]
    public interface IZentafen4LicenseService
    {
        /// <summary>
        /// Request a license for a user, reserving this license from other users with the same ID.
        /// Note that with network latencies the licences may be slightly spread beyond
        /// the granted limit as there is no coordination between licence servers.
        /// <param name="user">Username requesting the license.</param>
        /// <returns>True if license was granted.</returns>
        /// </summary>
        [OperationContract]
        bool GetLicense(string user);

        /// <summary>
        /// Sends a keep alive message to the server so the user's license is
        /// not returned to the pool due to inactivity.
        /// </summary>
        /// <param name="user">Username requesting the license.</param>
        [OperationContract]
        bool KeepLicenseAlive(string user);

        /// <summary>
        /// Return user's taken license to the license pool.
        /// </summary>
        /// <param name="user">Username of the user requesting the license being returned.</param>
        [OperationContract]
        void ReturnLicense(string user);

        /// <summary>
        /// Get information about the configured licenses and which ones are used.
        /// </summary>
        [OperationContract]
        LicenseUsage GetUsageInfo();
    }
}
