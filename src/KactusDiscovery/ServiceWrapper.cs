using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Opens a channel of contract T to the application server at net.tcp://valueA:valueB/,
    /// where valueA is the host name and valueB the port. The contract requires a session,
    /// which net.tcp gives.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string valueA, string valueB)
        {
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name)).CreateChannel();
        }

        /// <summary>
        /// The channel also implements IClientChannel.
        /// </summary>
        public T Channel { get; private set; }
    }
}
