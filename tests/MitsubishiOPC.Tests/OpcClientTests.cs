using System;
using OPCServer;
using OPCUaClient;
using Xunit;

namespace MitsubishiOPC.Tests
{
    public class OpcClientTests : IDisposable
    {
        private readonly OpcItemServer server = new OpcItemServer(0);
        private readonly UaClient client = new UaClient();

        public OpcClientTests()
        {
            server.Start();
            client.Connect(server.Url);
        }

        public void Dispose()
        {
            client.Dispose();
            server.Stop();
        }

        [Fact]
        public void NodesWrittenAreReadBackTyped()
        {
            Assert.True(client.WriteNode("ns=2;s=PLC.D100", 1234));
            Assert.True(client.WriteNode("ns=2;s=PLC.Run", true));
            Assert.True(client.WriteNode("ns=2;s=PLC.Weight", 12.5m));
            Assert.Equal(1234, client.ReadNode<int>("ns=2;s=PLC.D100"));
            Assert.True(client.ReadNode<bool>("ns=2;s=PLC.Run"));
            Assert.Equal(12.5m, client.ReadNode<decimal>("ns=2;s=PLC.Weight"));
        }

        [Fact]
        public void UnknownNodeAndBadUrlAreErrors()
        {
            UaException ex = Assert.Throws<UaException>(() => client.ReadNode<int>("ns=2;s=Nothing"));
            Assert.Equal("BadNodeIdUnknown", ex.Message);
            Assert.Throws<ArgumentException>(() => new UaClient().Connect("http://127.0.0.1:" + server.Port));
        }

        [Fact]
        public void CallsAfterDisconnectAreRefused()
        {
            client.Disconnect();
            Assert.Throws<InvalidOperationException>(() => client.ReadNode<int>("ns=2;s=PLC.D100"));
        }
    }
}
