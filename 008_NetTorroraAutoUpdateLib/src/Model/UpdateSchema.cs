/*
 * Immutable result of parsing an update schema. It holds the version named on the schema's root
 * element, the version this app may move to, the command for this app, and an optional What's New
 * link. SchemaParser builds it, leaving the target version empty for STOP, CONTINUE and RESET.
 */
namespace Net.Torrora.AutoUpdateLib.Model
{
    public class UpdateSchema
    {
        private readonly string currentVerUpdate;
        private readonly string maxAppUpdate;
        private readonly UpdateCommand updCommand;
        private readonly string _whatsNewUrl;

        protected internal UpdateSchema(string maxUpdate, string applicableUpdate, UpdateCommand updateCommand, string whatsNewUrl)
        {
            maxAppUpdate = maxUpdate;
            currentVerUpdate = applicableUpdate;
            updCommand = updateCommand;
            _whatsNewUrl = whatsNewUrl;
        }

        public string WhatsNewUrl { get { return _whatsNewUrl; } }
        public string MaxAvailableUpdate { get { return maxAppUpdate; } }
        public string CurrentVersionMaxUpdate { get { return currentVerUpdate; } }
        public UpdateCommand CurrentVersionCommand { get { return updCommand; } }
    }
}
