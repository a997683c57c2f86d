/*
 * Tests the Dashboard core end to end through its public models: command-line parsing and the
 * no-answer path of PDAliasClientModel, PDAliasServerModel's dispatch to whatever handlers are
 * subscribed, the shipped Items.xml checked against resource strings and against the type names in
 * the main assembly's metadata, Ui0044Func.IsInstalled following the registry's scheme entry, and
 * the AdminSettingXML write-and-restore cycle. The registry test writes under HKEY_CLASSES_ROOT
 * and removes its key afterwards. The admin test uses a uniquely named file in the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Serialization;
using Dashboard;
using Microsoft.Win32;
using Xunit;
using Commands = Dashboard.PDAliasClientModel.Commands;

namespace Lorvolin.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Each row gives the raw arguments, the expected command and subcommand, and the leftover
        /// arguments joined with "|". For example, "Set Ui0038 '/showtab ppophdd' 1" must yield Set
        /// with sub Ui0038 and leftovers "/showtab ppophdd|1", so an argument containing a space
        /// stays one element. Toast takes no subcommand, so all three of its words land in
        /// CommandArgs. No arguments and an unknown word both give None.
        /// </summary>
        [Theory]
        [InlineData(new string[0], Commands.None, null, "")]
        [InlineData(new[] { "/StartUp" }, Commands.StartUp, null, "")]
        [InlineData(new[] { "/AdminMode" }, Commands.Admin, null, "")]
        [InlineData(new[] { "/DebugMode" }, Commands.Debug, null, "")]
        [InlineData(new[] { "/RestoreDefault:ALL" }, Commands.DefaultAll, "ALL", "")]
        [InlineData(new[] { "/RestoreDefault:Ui0005" }, Commands.Default, "Ui0005", "")]
        [InlineData(new[] { "Set", "Ui0038", "/showtab ppophdd", "1" }, Commands.Set, "Ui0038", "/showtab ppophdd|1")]
        [InlineData(new[] { "Toast", "cls", "title", "33355" }, Commands.Toast, null, "cls|title|33355")]
        [InlineData(new[] { "unknown" }, Commands.None, null, "")]
        public void ClientParsesEachCommandForm(string[] args, Commands command, string sub, string rest)
        {
            var client = new PDAliasClientModel(args);
            Assert.Equal(command, client.Command);
            Assert.Equal(sub, client.SubCommand);
            // string.Join throws on a null sequence, so this also requires CommandArgs to be
            // non-null, even an empty list for None.
            Assert.Equal(rest, string.Join("|", client.CommandArgs));
        }

        [Theory]
        [InlineData("Off")]
        [InlineData("/AdminMode")]
        public void CommunicateIsFalseWithNoRunningInstance(string arg)
        {
            var client = new PDAliasClientModel(new[] { arg });
            // Both an unrecognised word and a recognised switch must give false with ExitCode 0
            // here.
            Assert.False(client.Communicate());
            Assert.Equal(0, client.ExitCode);
        }

        [Fact]
        public void ServerDispatchesToHandlersOrAnswersMinusOne()
        {
            // With nothing subscribed, Default and Navigate answer -1, while Exists is true
            // regardless.
            var model = new PDAliasServerModel();
            Assert.True(model.Exists());
            Assert.Equal(-1, model.Default("Ui0005"));
            Assert.Equal(-1, model.Navigate("a", "b", "c"));

            // Each handler returns something derived from its inputs, so the results show what
            // arrived: "Ui0005".Length is 6, the two-element array gives 2, and "a"+"b"+"c" gives
            // 3. The Command handler returns -2 for any other command and item pair, so 2 proves
            // both were passed in that order.
            model.OnDefault += item => item.Length;
            model.OnCommand += (cmd, item, arg) => cmd == "Set" && item == "Ui0051" ? arg.Length : -2;
            model.OnNavigate += (mi, si, ui) => (mi + si + ui).Length;
            Assert.Equal(6, model.Default("Ui0005"));
            Assert.Equal(2, model.Command("Set", "Ui0051", new[] { "a", "b" }));
            Assert.Equal(3, model.Navigate("a", "b", "c"));
        }

        [Fact]
        public void ShippedItemsXmlLoadsAndNamesPlugins()
        {
            InfoXmlSerializerModel items;
            // Items.xml is read from the test's base directory, so it has to be copied to the
            // output.
            using (var fs = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Items.xml")))
            {
                items = (InfoXmlSerializerModel)new XmlSerializer(typeof(InfoXmlSerializerModel)).Deserialize(fs);
            }
            Assert.Equal(new[] { "MiStatus", "MiSettings", "MiApps", "MiSupport" }, items.MiItems.ConvertAll(mi => mi.Name));
            // Type names read from metadata: loading a plugin type needs WPF, which Mono lacks.
            string[] types;
            using (var pe = new PEReader(File.OpenRead(typeof(PDAliasServerModel).Assembly.Location)))
            {
                var md = pe.GetMetadataReader();
                // Names are built as Namespace.Name. A nested type has an empty namespace in
                // metadata and would come out as ".Name", so only top-level types can match.
                types = md.TypeDefinitions.Select(h => md.GetTypeDefinition(h)).Select(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name)).ToArray();
            }
            foreach (var mi in items.MiItems)
            {
                Assert.NotEmpty(mi.SiItems);
                foreach (var si in mi.SiItems)
                {
                    // Each SiItem needs a resource string made from its upper-cased name plus
                    // "_ItemName"; an item "abc" needs "ABC_ItemName".
                    Assert.NotNull(Dashboard.Properties.Resources.ResourceManager.GetString(si.Name.ToUpper() + "_ItemName"));
                    foreach (var ui in si.UiItems)
                    {
                        // Each UiItem name must be the namespace of a class named PluginDLL in the
                        // main assembly.
                        Assert.Contains(ui.Name + ".PluginDLL", types);
                    }
                }
            }
        }

        [Fact]
        public void UriSchemeAppIsInstalledWhenWindowsRegistersItsScheme()
        {
            // Points Mono's file-backed registry at a temp folder when no location is set, so the
            // keys written below stay out of the user's store.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "core-registry"));
            }
            // Only the scheme of AppName is used, so AppName must parse as an absolute URI.
            string scheme = new Uri(Ui0044.Ui0044Func.AppName).Scheme;
            try
            {
                // Passing false means a missing key is not an error, so the test always starts
                // from an unregistered scheme.
                Registry.ClassesRoot.DeleteSubKeyTree(scheme, false);
                Assert.False(Ui0044.Ui0044Func.IsInstalled());
                using (var key = Registry.ClassesRoot.CreateSubKey(scheme))
                {
                    // The key alone does not count: IsInstalled turns true only after the "URL
                    // Protocol" value is added.
                    Assert.False(Ui0044.Ui0044Func.IsInstalled());
                    key.SetValue("URL Protocol", "");
                    Assert.True(Ui0044.Ui0044Func.IsInstalled());
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the scheme key never outlives the test.
                Registry.ClassesRoot.DeleteSubKeyTree(scheme, false);
            }
        }

        [Fact]
        public void AdminSettingsRoundTripAndRejectUnmarkedFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var xml = new AdminSettingXML();
            Assert.True(xml.MakeXMLFile(new System.Collections.Generic.List<UIItemVisibilityInfo>
            {
                new UIItemVisibilityInfo { UiItemPath = "Ui0005", Setting = VisibilitySetting.Hide },
                new UIItemVisibilityInfo { UiItemPath = "Ui0007", Setting = VisibilitySetting.Grayout },
            }, path));
            var read = new System.Collections.Generic.List<UIItemVisibilityInfo>();
            Assert.True(xml.RestoreDataFromXML(read, path));
            // Restored items must come back in the order they were written, with both visibility
            // settings kept.
            Assert.Equal("Ui0005:Hide Ui0007:Grayout", string.Join(" ", read.Select(i => i.UiItemPath + ":" + i.Setting)));

            // The item itself is well formed and only the root's Name differs, so the rejection
            // rests on that marker. The empty list that must follow shows nothing is restored
            // partially.
            File.WriteAllText(path, "<Items Name=\"Other\"><Item Name=\"Ui0005\" Setting=\"Hide\"/></Items>");
            read.Clear();
            Assert.False(xml.RestoreDataFromXML(read, path));
            Assert.Empty(read);
            File.Delete(path);
        }
    }
}
