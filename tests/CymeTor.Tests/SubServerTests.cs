using System.Linq;
using DriverObject;
using FatekPLC;
using Xunit;

namespace CymeTor.Tests
{
    /// <summary>
    /// 004 SubVanEx.Server over the driver's device file (005's DeviceSettings.xml in the program folder), its devices moved to the port
    /// of a Fatek PLC stand-in.
    /// </summary>
    public class SubServerTests
    {
        [Fact]
        public void ServerConnectsToTheDevicesOfTheDeviceFile()
        {
            FatekPlcServer plc = new FatekPlcServer(0, 1);
            plc.Start();
            SubVanEx.Server server = new SubVanEx.Server();
            Device<Group<Item>> scale = server.Devices.Single(d => d.Name == "Scale01");
            Assert.Equal("127.0.0.1", scale.IP);
            Assert.Contains(scale, g => g.Name == "Handshake");
            server.Devices.ForEach(d => d.Port = plc.Port);
            try
            {
                Assert.True(server.Connect());
                Assert.NotNull(server.CreateGroup(new Group<Item> { Name = "Handshake" }));
                Assert.True(server.ExistGroup("Handshake"));
                Assert.Null(server.CreateGroup(new Group<Item> { Name = "NoSuchGroup" }));
            }
            finally
            {
                plc.Stop();
            }
            // the PLC no longer answers
            Assert.False(server.Connect());
        }
    }
}
