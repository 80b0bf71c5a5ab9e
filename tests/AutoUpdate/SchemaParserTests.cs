using System.IO;
using Net.Torrora.AutoUpdateLib;
using Net.Torrora.AutoUpdateLib.Model;
using Torrora.Application.Utilities;
using Xunit;

namespace Tests.AutoUpdate
{
    /// <summary>
    /// The schema rules over the update server's schema: version ranges and actions.
    /// </summary>
    public class SchemaParserTests
    {
        private static string Schema
        {
            get { return Path.Combine(UpdateServer.StubFolder(), "AutoUpdate.xml"); }
        }

        [Theory]
        [InlineData("1.5.0.0", UpdateCommand.STOP, "")]
        [InlineData("2.9.9.9", UpdateCommand.FORCE, "3.1.0.0")]    // upper bound is inside the range
        [InlineData("3.0.0.0", UpdateCommand.DOWNLOAD, "3.1.0.0")] // lower bound; action in mixed case
        [InlineData("3.1.0.0", UpdateCommand.CONTINUE, "")]
        [InlineData("3.2.0.0", UpdateCommand.RESET, "")]           // no range holds the version
        public void ProcessSchemaXML_TheRangeHoldingTheVersionDecides(string installed, UpdateCommand command, string updatedVersion)
        {
            UpdateSchema schema = new SchemaParser(Schema, new VersionInfo(installed)).ProcessSchemaXML();

            Assert.Equal(command, schema.CurrentVersionCommand);
            Assert.Equal(updatedVersion, schema.CurrentVersionMaxUpdate);
            Assert.Equal("3.1.0.0", schema.MaxAvailableUpdate);
        }

        [Fact]
        public void ProcessPayloadSchemaXML_OnlyDownloadAndForcePathsHaveAPayload()
        {
            Assert.Equal("3.1.0.0", new SchemaParser(Schema, new VersionInfo("3.0.0.0")).ProcessPayloadSchemaXML()
                .Attributes.GetNamedItem("UpdatedVersion").InnerText);

            // The STOP path has no UpdatedVersion: it is passed over, not a parse error.
            UpdateException ex = Assert.Throws<UpdateException>(() => new SchemaParser(Schema, new VersionInfo("1.5.0.0")).ProcessPayloadSchemaXML());
            Assert.Contains("Unable to locate install instructions", ex.Message);
        }
    }
}
