/*
 * Checks the shipped DeviceSettings.xml, read as plain XML from the source tree by walking up from
 * the test binaries. The tests fix the three controllers and the attributes each level needs. They
 * check that each block-read device starts at the first address of the group named by its Title
 * and spans that group's size. They check that the names and titles the screens look up each match
 * exactly one device, and that the controllers sharing one PLC claim no IO address twice outside
 * the block reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
        /// <summary>
        /// The path depends on the test output folder being five levels below the folder that holds
        /// 005_AutoWeighingSystem.
        /// </summary>
        private static readonly string Src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../005_AutoWeighingSystem/src/");

        private static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Src + "DeviceConfig/DeviceSettings.xml");
            return doc;
        }

        private static XmlNodeList Devices(XmlDocument doc, string group, string filter = "")
        {
            return doc.SelectNodes("//DeviceService[@Name='Scale01']/Group[@Name='" + group + "']/Device" + filter);
        }

        [Fact]
        public void EveryControllerGroupAndDeviceHasWhatLoadDeviceXmlReads()
        {
            XmlDocument doc = Load();
            XmlNodeList services = doc.DocumentElement.GetElementsByTagName("DeviceService");
            // Assert.Equal compares the names as a sequence, so their order in the file is fixed
            // too.
            Assert.Equal(new[] { "Scale01", "MixerScale01", "HighLowMixerScale01" }, services.Cast<XmlElement>().Select(s => s.GetAttribute("Name")));
            foreach (XmlElement service in services)
            {
                Assert.Equal("127.0.0.1", service.GetAttribute("IP"));
                // int.Parse throws on text that is not a number, and a missing attribute gives
                // null and throws as well, so these lines fail the test without an Assert.
                int.Parse(service.Attributes["Port"].Value);
                Assert.NotNull(service.Attributes["StationNo"]);
                Assert.NotNull(service.Attributes["LineNo"]);
                // Casting every child to XmlElement assumes there are only elements below services
                // and groups; an XML comment there would make the loop throw.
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
                // Block reads are the devices in RealTime, MixerRealTime and UpLoad groups whose
                // name does not contain Process. The same predicate, negated, picks the points
                // checked in the last test.
                XmlNodeList blocks = service.SelectNodes("Group[@Name='RealTime' or @Name='MixerRealTime' or (starts-with(@Name,'UpLoad') and not(contains(@Name,'Process')))]/Device");
                Assert.NotEmpty(blocks);
                foreach (XmlElement block in blocks)
                {
                    // The block's Title names its source group. For example, a block titled X at
                    // address A with Length 20 needs group X whose first device is at A and which
                    // holds 20 devices.
                    XmlElement group = (XmlElement)service.SelectSingleNode("Group[@Name='" + block.GetAttribute("Title") + "']");
                    Assert.NotNull(group);
                    Assert.Equal(((XmlElement)group.FirstChild).GetAttribute("IO_Address"), block.GetAttribute("IO_Address"));
                    // Length is compared as text, so a value written as "020" would not match a
                    // group of 20 devices.
                    Assert.Equal(group.ChildNodes.Count.ToString(), block.GetAttribute("Length"));
                }
            }
        }

        // The manual panels of MachineType 0 (ucManualInterfaceP2, ucManualInterfaceL2) look their valves up by image Tag in the scale's
        // group; HelixFillRun (WindowR) takes its buttons by Name and number, and reads every Name of HelixSuctionSetting, which
        // usSuctionSetting (WindowS) sorts into "MS-fan-bucket"/"AS-fan-bucket".
        [Fact]
        public void TheScreensFindTheDevicesTheyName()
        {
            XmlDocument doc = Load();
            foreach (string panel in new[] { "ucManualInterfaceP2.xaml", "ucmanualinterfacel2.xaml" })
            {
                // Each Tag value in the panel's XAML must match the Title of exactly one device in
                // each of the three scale groups of Scale01.
                foreach (Match tag in Regex.Matches(File.ReadAllText(Src + "UserControls/" + panel), "Tag=\"([^\"]+)\""))
                {
                    foreach (string group in new[] { "MasterScale", "AssistantScale", "LiquidScale" })
                    {
                        Assert.Single(Devices(doc, group, "[@Title='" + tag.Groups[1].Value + "']"));
                    }
                }
            }
            // Twelve numbered buttons for each of these six names, and three for MF and AF below.
            // Each must match exactly one device by Name and Title.
            foreach (string name in new[] { "MS", "AS", "MSA", "MSB", "ASA", "ASB" })
            {
                for (int i = 1; i <= 12; i++)
                {
                    Assert.Single(Devices(doc, "HelixFillRun", "[@Name='" + name + "' and @Title='" + i + "']"));
                }
            }
            foreach (string name in new[] { "MF", "AF" })
            {
                for (int i = 1; i <= 3; i++)
                {
                    Assert.Single(Devices(doc, "HelixFillRun", "[@Name='" + name + "' and @Title='" + i + "']"));
                }
            }
            // Every HelixSuctionSetting device needs a Name, and the 72 combinations of MS or AS,
            // fan 1 to 3 and bucket 1 to 12 (for example AS-2-7) must each occur once.
            Assert.Empty(Devices(doc, "HelixSuctionSetting", "[not(@Name)]"));
            foreach (string feeder in new[] { "MS", "AS" })
            {
                for (int fan = 1; fan <= 3; fan++)
                {
                    for (int bucket = 1; bucket <= 12; bucket++)
                    {
                        Assert.Single(Devices(doc, "HelixSuctionSetting", "[@Name='" + feeder + "-" + fan + "-" + bucket + "']"));
                    }
                }
            }
        }

        // All three controllers are the same PLC (IP, port, station): a point may belong to one of them only.
        [Fact]
        public void TheControllersOnOnePlcUseAddressesOfTheirOwn()
        {
            XmlDocument doc = Load();
            // Points from all three controllers are grouped by IO_Address. Block reads are left
            // out because they span addresses that belong to other groups.
            var owners = doc.DocumentElement.GetElementsByTagName("DeviceService").Cast<XmlElement>()
                .SelectMany(service => service.SelectNodes("Group[not(@Name='RealTime' or @Name='MixerRealTime' or (starts-with(@Name,'UpLoad') and not(contains(@Name,'Process'))))]/Device")
                    .Cast<XmlElement>().Select(device => new { Service = service.GetAttribute("Name"), Address = device.GetAttribute("IO_Address") }))
                .GroupBy(point => point.Address);
            // The shared addresses themselves are asserted empty, so a failure lists each one used
            // by more than one controller.
            Assert.Empty(owners.Where(point => point.Select(p => p.Service).Distinct().Count() > 1).Select(point => point.Key));
        }
    }
}
