/*
 * Holds the result of a finished payload download: the version it belongs to and the local path
 * where the file was saved, both fixed at construction.
 */
namespace Net.Torrora.AutoUpdateLib.Model
{
    public class UpdatePayload
    {

        private readonly string filePath;
        private readonly string payloadVersion;

        protected internal UpdatePayload(string payloadVersion, string filePath)
        {
            this.payloadVersion = payloadVersion;
            this.filePath = filePath;
        }

        public string PayloadVersion { get { return payloadVersion; } }
        public string ExecutionFilePath { get { return filePath; } }
    }
}
