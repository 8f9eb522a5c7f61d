using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Makes the channel to the app server at net.tcp://{valueA}:{valueB}/, valueA being its host
    /// and valueB its port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private readonly ChannelFactory<T> factory;

        public ServiceWrapper(string valueA, string valueB)
        {
            factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/"));
            KnownTypesBehavior.AddTo(factory.Endpoint.Contract);
        }

        public T Channel
        {
            get { return factory.CreateChannel(); }
        }
    }
}
