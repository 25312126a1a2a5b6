using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace DeviceService.Tests
{
    /// <summary>
    /// The device file that ships with 005. LoadDeviceXml skips a controller and every later one when an
    /// attribute is missing or not a number, and the screens read blocks by the addresses of other groups.
    /// </summary>
    public class DeviceSettingsTests
    {
        private static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../005_AutoWeighingSystem/src/DeviceConfig/DeviceSettings.xml"));
            return doc;
        }

        [Fact]
        public void EveryControllerGroupAndDeviceHasWhatLoadDeviceXmlReads()
        {
            XmlDocument doc = Load();
            XmlNodeList services = doc.DocumentElement.GetElementsByTagName("DeviceService");
            Assert.Equal(new[] { "Scale01", "MixerScale01", "HighLowMixerScale01" }, services.Cast<XmlElement>().Select(s => s.GetAttribute("Name")));
            foreach (XmlElement service in services)
            {
                Assert.Equal("127.0.0.1", service.GetAttribute("IP"));
                int.Parse(service.Attributes["Port"].Value);
                Assert.NotNull(service.Attributes["StationNo"]);
                Assert.NotNull(service.Attributes["LineNo"]);
                foreach (XmlElement group in service.ChildNodes)
                {
                    Assert.NotNull(group.Attributes["Name"]);
                    Assert.NotNull(group.Attributes["Sort"]);
                    foreach (XmlElement device in group.ChildNodes)
                    {
                        Assert.NotNull(device.Attributes["IO_Address"]);
                        Assert.NotNull(device.Attributes["Title"]);
                        foreach (string number in new[] { "Length", "Step", "DecimalDigit", "DataType", "Byte" })
                        {
                            int.Parse(device.Attributes[number].Value);
                        }
                    }
                }
            }
        }

        [Fact]
        public void BlockReadsStartAtTheGroupTheyAreNamedAfter()
        {
            XmlDocument doc = Load();
            foreach (XmlElement service in doc.DocumentElement.GetElementsByTagName("DeviceService"))
            {
                XmlNodeList blocks = service.SelectNodes("Group[@Name='RealTime' or @Name='MixerRealTime' or (starts-with(@Name,'UpLoad') and not(contains(@Name,'Process')))]/Device");
                Assert.NotEmpty(blocks);
                foreach (XmlElement block in blocks)
                {
                    XmlElement group = (XmlElement)service.SelectSingleNode("Group[@Name='" + block.GetAttribute("Title") + "']");
                    Assert.NotNull(group);
                    Assert.Equal(((XmlElement)group.FirstChild).GetAttribute("IO_Address"), block.GetAttribute("IO_Address"));
                    Assert.Equal(group.ChildNodes.Count.ToString(), block.GetAttribute("Length"));
                }
            }
        }
    }
}
