/*
 * Creates a WCF channel factory for contract T over net.tcp with no security, and adds
 * KnownTypesBehavior to its contract before any channel exists.
 */
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Makes the channel to the app server at net.tcp://{host}:{port}/.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private readonly ChannelFactory<T> factory;

        public ServiceWrapper(string host, string port)
        {
            factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + host + ":" + port + "/"));
            KnownTypesBehavior.AddTo(factory.Endpoint.Contract);
        }

        public T Channel
        {
            // Each read makes a new channel from the factory rather than returning a shared one.
            get { return factory.CreateChannel(); }
        }
    }
}
