/*
 * In-process tests of the setup library. One class feeds XMLParser a Setup.xml written to a
 * temporary folder, checks its boolean result, and reads the outcome back from Properties and
 * CProductMsiManager. The other class drives SetupApp's command-line parsing through a small
 * subclass that exposes ParseCommandLine. In both classes a single Properties object per test
 * collects what each call stores.
 */
using System;
using System.IO;
using SetupDll;
using Xunit;

namespace Tests.Setup
{
    public class SetupParsingTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose removes.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "setupxml_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The parser and the manager share this object, so GetProperty after Read returns the
        /// values the parser stored.
        /// </summary>
        private readonly Properties _props = new Properties();

        public SetupParsingTests()
        {
            Directory.CreateDirectory(_folder);
            // The package files only need to exist, because a missing file is fatal, so their
            // content is kept minimal.
            File.WriteAllText(Path.Combine(_folder, "a.msi"), "ProductCode={A}");
            File.WriteAllText(Path.Combine(_folder, "b.msi"), "ProductCode={B}");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private bool Read(string settings, string packages, CProductMsiManager manager)
        {
            string file = Path.Combine(_folder, "Setup.xml");
            // Each call wraps its fragments in the same root, Settings and PackageList skeleton
            // and overwrites the same file, so one test can call Read several times.
            File.WriteAllText(file, "<SetupXML><Settings>" + settings + "</Settings><PackageList>" + packages + "</PackageList></SetupXML>");
            return new XMLParser(_props, manager).ReadConfigFile(file);
        }

        private const string Name = "<Setting name=\"ProductDisplayName\" value=\"P\"/>";

        private string Msi(string code, string managed, string file, string inner)
        {
            // The file attribute holds the full path under _folder. Every package gets cmdline
            // X=1, which the managed-package check expects.
            return "<Msi productCode=\"" + code + "\" managed=\"" + managed + "\" file=\"" + Path.Combine(_folder, file) + "\" displayName=\"" + code + "\" cmdline=\"X=1\">" + inner + "</Msi>";
        }

        [Fact]
        public void ValidFileGivesSettingsAndPackagesInFileOrder()
        {
            CProductMsiManager manager = new CProductMsiManager(_props);
            string packages = Msi("{A}", "1", "a.msi", "<Properties><!-- language --><P name=\"LANG\" value=\"de\"/></Properties><Pdm productCode=\"{D}\" managed=\"0\" file=\"" + Path.Combine(_folder, "b.msi") + "\" displayName=\"D\" cmdline=\"Y=2\"/>");
            // With indexes 0 to 10, file order differs from string order ({B10} sorts before
            // {B2}), so the loop below catches any reordering by key.
            for (int i = 0; i < 11; i++)
            {
                packages += Msi("{B" + i + "}", "0", "b.msi", "");
            }

            Assert.True(Read(Name + "<Setting name=\"InstallFolder\" value=\"App\"/>", packages, manager));

            Assert.Equal("App", _props.GetProperty("InstallFolder"));
            string[] keys = manager.GetProductList();
            Assert.Equal("{A}", manager.GetProduct(keys[0]).ProductCode);
            for (int i = 0; i < 11; i++)
            {
                Assert.Equal("{B" + i + "}", manager.GetProduct(keys[i + 1]).ProductCode);
            }
            IProductMsi managed = manager.SelectManaged();
            // Nested Properties entries are appended to the cmdline as NAME="value", and the XML
            // comment among them adds nothing.
            Assert.Equal("X=1 LANG=\"de\"", managed.CmdLine);
            Assert.Equal("{D}", managed.PdmList[0].ProductCode);
            // The Pdm's Parent is the managed package object itself, not a copy.
            Assert.Same(managed, managed.PdmList[0].Parent);
        }

        [Fact]
        public void ProductDisplayNameMayComeInAnyPositionButMustBeThere()
        {
            Assert.True(Read("<Setting name=\"InstallFolder\" value=\"App\"/>" + Name, Msi("{A}", "1", "a.msi", ""), new CProductMsiManager(_props)));
            // Leaving out ProductDisplayName makes Read fail and sets XMLParsingError to "1".
            Assert.False(Read("<Setting name=\"InstallFolder\" value=\"App\"/>", Msi("{A}", "1", "a.msi", ""), new CProductMsiManager(_props)));
            Assert.Equal("1", _props.GetProperty("XMLParsingError"));
        }

        [Fact]
        public void OtherSettingAttributesAndEmptyValuesAreFatal()
        {
            Assert.False(Read(Name + "<Setting name=\"A\" value=\"1\" extra=\"x\"/>", Msi("{A}", "1", "a.msi", ""), new CProductMsiManager(_props)));
            Assert.False(Read(Name + "<Setting name=\"A\" value=\"\"/>", Msi("{A}", "1", "a.msi", ""), new CProductMsiManager(_props)));
        }

        [Fact]
        public void ExactlyOneManagedPackageInAnyPosition()
        {
            Assert.True(Read(Name, Msi("{B}", "0", "b.msi", "") + Msi("{A}", "1", "a.msi", ""), new CProductMsiManager(_props)));
            // The managed package may stand anywhere in the list, but two managed packages are
            // rejected.
            Assert.False(Read(Name, Msi("{A}", "1", "a.msi", "") + Msi("{B}", "1", "b.msi", ""), new CProductMsiManager(_props)));
        }

        [Fact]
        public void MissingPackageFileOrUnknownPackageElementIsFatal()
        {
            Assert.False(Read(Name, Msi("{A}", "1", "missing.msi", ""), new CProductMsiManager(_props)));
            Assert.False(Read(Name, Msi("{A}", "1", "a.msi", "") + "<Zip file=\"x\"/>", new CProductMsiManager(_props)));
        }
    }

    public class SetupCommandLineTests
    {
        private class CommandLine : SetupApp
        {
            /// <summary>
            /// Empty arguments and null dependencies are enough, because only ParseCommandLine is
            /// used.
            /// </summary>
            public CommandLine(Properties props) : base(new string[0], props, null, null, null)
            {
            }

            public bool Parse(params string[] args)
            {
                return ParseCommandLine(args);
            }
        }

        /// <summary>
        /// Every Parser() call creates a new SetupApp on this same object, so each assertion reads
        /// what the most recent parse stored.
        /// </summary>
        private readonly Properties _props = new Properties();

        private CommandLine Parser()
        {
            return new CommandLine(_props);
        }

        [Fact]
        public void UiLevelSwitchesAndModifiers()
        {
            Assert.True(Parser().Parse("/QN"));
            // Switches accept either '/' or '-' and any letter case. Here /qn gives level 2,
            // -passive gives 3 and /qf gives 5.
            Assert.Equal(2u, _props.GetUILevel());
            Assert.True(Parser().Parse("-passive"));
            Assert.Equal(3u, _props.GetUILevel());
            Assert.True(Parser().Parse("/qb-!"));
            Assert.Equal("1", _props.GetProperty("Setup_NoModalDialogs"));
            Assert.Equal("1", _props.GetProperty("Setup_DisableCancel"));
            Assert.True(Parser().Parse("/qf"));
            Assert.Equal(5u, _props.GetUILevel());
            Assert.Equal("1", _props.GetProperty("Show_Finish_Dialog"));
            // '-' and '!' are allowed with the basic level only.
            Assert.False(Parser().Parse("/qn-"));
            Assert.False(Parser().Parse("/qr!"));
        }

        [Fact]
        public void InstallTypeRestartAndReinstallSwitches()
        {
            // /a sets ACTION=ADMIN, /uninstall sets REMOVE=ALL, /promptrestart sets
            // REBOOT=Suppress, and /f stores the letters that follow it as REINSTALLMODE.
            Assert.True(Parser().Parse("/a", "/uninstall", "/promptrestart", "/fvomus"));
            Assert.Equal("ADMIN", _props.GetProperty("ACTION"));
            Assert.Equal("ALL", _props.GetProperty("REMOVE"));
            Assert.Equal("Suppress", _props.GetProperty("REBOOT"));
            Assert.Equal("vomus", _props.GetProperty("REINSTALLMODE"));
        }

        [Fact]
        public void LogSwitchTakesOptionsAndTheNextArgumentAsTheInstallerLog()
        {
            Assert.True(Parser().Parse("/l*v", "setup.log"));
            // The '*' option is expanded into a set of option letters. The following argument is
            // taken as the log file instead of being parsed as a switch.
            Assert.Equal("iwearucmopv", _props.GetProperty("Log_Options"));
            Assert.Equal("setup.log", _props.GetProperty("MsiLogFile"));
        }

        [Fact]
        public void PropertiesNeedUpperCaseNamesAndOtherArgumentsAreRejected()
        {
            // A property name is accepted only in upper case.
            Assert.True(Parser().Parse("REBOOT=Force"));
            Assert.Equal("Force", _props.GetProperty("REBOOT"));
            Assert.False(Parser().Parse("reboot=Force"));
            Assert.False(Parser().Parse("badarg"));
            Assert.False(Parser().Parse("/?"));
            Assert.False(Parser().Parse("/help"));
            // ErrorArg holds the argument that was rejected most recently, so after the failed
            // /help parse it reads /help.
            Assert.Equal("/help", _props.GetProperty("ErrorArg"));
        }
    }
}
