/*
 * Names the keys under which settings values are stored and looked up. Readers and writers share
 * these strings so that both sides of a setting use the same key.
 */
namespace Torrora.Application.Utilities.Constants
{
    [CoverageExclude]
    public static class ConstantSettingFields
    {
        public const string Autofill = "AUTOFILL";
        public const string AutofillName = "AUTOFILL_NAME";
        public const string CompilationFolder = "COMPILATION_FOLDER";
        public const string CurrentDevicePin = "CURRENT_DEVICE_PIN";
        public const string IsInternalPreferred = "IS_INTERNAL_PREFERRED";
        public const string MediaSyncVersion = "MEDIA_SYNC_VERSION";
        public const string OsVersion = "OS_VERSION";
        public const string ReservedSpace = "RESERVED_SPACE";
        public const string SmallDriveOk = "SMALL_DRIVE_OK";
        public const string UnknownFolder = "UNKNOWN_FOLDER";
        public const string UserChosenName = "USER_CHOSEN_NAME";
    }
}
