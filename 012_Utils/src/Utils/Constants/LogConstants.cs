/*
 * A central table of log settings, message ids and message texts for log entries. Every member is
 * a public static field rather than a constant, so values are read at run time and any code can
 * reassign them. The names sort the values into groups: registry value names, application
 * identifiers, level limits and defaults, integer ids arranged in numeric blocks by area, and
 * fixed message strings. Some of those strings end with a separator so that a path or detail can
 * be appended after them.
 */
using System;
using System.IO;

namespace Torrora.Application.Utilities.Constants
{
    public static class LogConstants
    {
        /* Registry keys */
        public static String EVENT_LEVEL = "EventLogLevel";
        /* identifiers */
        public static String LOG_APP_CODE = "INSTALLER";
        /// <summary>
        /// Display name of the application, paired with LOG_APP_CODE above as the two identifier
        /// strings.
        /// </summary>
        public static String LOG_APP_NAME = "GallaVia Media Sync";

        /* log levels */
        public static int LOG_MAX_LOGLEVEL = 6;

        /* other constants */

        public static String LOG_APP_USAGE_CODE = "BBMS_USAGE";
        /// <summary>
        /// Holds a value name in the same style as EVENT_LEVEL under the registry heading; MAX_SIZE
        /// further down follows the same pattern.
        /// </summary>
        public static String LOG_LEVEL = "DebugLogLevel";
        /// <summary>
        /// Literal token text stored under the newline-escape name. Nothing in this class
        /// substitutes it into or out of messages.
        /// </summary>
        public static String LOG_NEWLINE_ESCAPE_CODE = "{CRLF}";
        /// <summary>
        /// Stands in its own 58000 block, apart from every other id in this class.
        /// </summary>
        public static int LOG_ID_INVALID_LOG_ID = 58000;
        /// <summary>
        /// The default level of 3 is below the cap LOG_MAX_LOGLEVEL of 6.
        /// </summary>
        public static int LOG_DEFAULT_LEVEL = 3;
        /// <summary>
        /// The value carries no unit here.
        /// </summary>
        public static int LOG_DEFAULT_MAX_SIZE = 25;

        //Installer resource ids.
        public static int LOG_ID_ACTIVE_NOT_FOUND = 38005;
        /// <summary>
        /// Ids are plain integers grouped by their leading digits. 17001–17005 are log-cleaner
        /// errors, 18xxx and 19xxx are errors, 37001–37003 are cleaning status, and 38xxx and 39xxx
        /// cover install, download, transfer and file-operation entries.
        /// </summary>
        public static int LOG_ID_APPLICABLE_UPDATES = 38035;
        public static int LOG_ID_AVAILABLE_SPACE = 39008;
        public static int LOG_ID_CALCULATED_SPACE = 39013;

        /// <summary>
        /// 50001 and 50002 form a separate block for the level entry and the always-log entry.
        /// </summary>
        public static int LOG_ID_ALWAYS_LOG = 50002;
        /// <summary>
        /// 40002–40004 form another small block of their own.
        /// </summary>
        public static int LOG_ID_UBER_DEBUG = 40002;
        public static int LOG_ID_ITUNES_NOT_INSTALLED = 40003;
        public static int LOG_ID_TASK = 40004;
        /// <summary>
        /// 19900 sits apart from the 190xx run, and 18001 sits apart from the 19xxx errors.
        /// </summary>
        public static int LOG_ID_WEBFILE_DOWNLOAD_FAILED = 19900;
        public static int LOG_ID_BITS_ERROR = 18001;
        public static int LOG_ID_CHECKSUM_ERROR = 19004;
        public static int LOG_ID_CLOSE_LOG = 38001;
        public static int LOG_ID_CONNECT = 38036;
        public static int LOG_ID_CONTROLLER_STOP = 38010;
        public static int LOG_ID_DELETE_FILE_ERROR = 19012;
        public static int LOG_ID_DELETE_TEMP_FILE_ERROR = 19011;
        public static int LOG_ID_DEVICE_INFO = 39007;
        public static int LOG_ID_DISCONNECT = 38037;
        public static int LOG_ID_DOWNLOAD_EXPIRED = 38031;
        public static int LOG_ID_DOWNLOAD_FOUND = 38003;
        public static int LOG_ID_DOWNLOAD_OLDER = 38008;
        public static int LOG_ID_DRIVE_DELETE_ERROR = 19023;
        public static int LOG_ID_DRIVE_UPDATE_ERROR = 19025;
        public static int LOG_ID_EXTRACT_ARCHIVE = 38020;
        public static int LOG_ID_FILE_CERT_FAILED = 38032;
        public static int LOG_ID_FILE_CERT_VALIDATION_FAILED = 38033;
        public static int LOG_ID_FILE_COPY = 39002;
        public static int LOG_ID_FILE_NOT_FOUND = 39014;
        public static int LOG_ID_FILE_COPY_COMPLETE = 39006;
        public static int LOG_ID_FILE_COPY_DISCONNECTED_ERROR = 19013;
        public static int LOG_ID_FILE_COPY_ERROR = 19002;
        public static int LOG_ID_FILE_COPY_GET_DRIVESPACE_ERROR = 19019;
        public static int LOG_ID_FILE_COPY_MISSING_ERROR = 19015;
        public static int LOG_ID_FILE_COPY_NOSPACE_ERROR = 19014;
        public static int LOG_ID_FILE_COPY_PATHTOOLONG_ERROR = 19028;
        public static int LOG_ID_FILE_COPY_SYSTEM_IO_ERROR = 19018;
        public static int LOG_ID_FILE_DELETE = 39003;
        public static int LOG_ID_FILE_DELETE_COMPLETE = 39009;
        public static int LOG_ID_FILE_DELETE_ERROR = 19003;
        public static int LOG_ID_FILE_LIST_COPY_ERROR = 19010;
        public static int LOG_ID_FILE_LIST_PATH_TOO_LONG_ERROR = 19017;
        public static int LOG_ID_FOLDER_DELETE = 39010;
        public static int LOG_ID_FOLDER_DELETE_COMPLETE = 39011;
        public static int LOG_ID_FOLDER_DELETE_ERROR = 39012;
        public static int LOG_ID_ALL_MEDIA_DELETE_COMPLETE = 39015;
        public static int LOG_ID_FULLPATH_CREATE_ENSURED_FOLDER = 39046;
        public static int LOG_ID_FULLPATH_DELETE = 39041;
        /// <summary>
        /// 39040–39046 cover FullPath handle opening, reads, writes, deletion, path length and
        /// folder creation. They are not listed in numeric order.
        /// </summary>
        public static int LOG_ID_FULLPATH_HANDLE_OPEN = 39040;
        public static int LOG_ID_FULLPATH_OPEN_READ = 39042;
        public static int LOG_ID_FULLPATH_OPEN_READ_TEXT = 39043;
        public static int LOG_ID_FULLPATH_OPEN_WRITE = 39044;
        public static int LOG_ID_FULLPATH_PATH_TOO_LONG = 39045;
        public static int LOG_ID_GENERAL_ERROR = 18004;
        public static int LOG_ID_UNHANDLED_EXCEPTION = 18005;
        public static int LOG_ID_GENERALERR = 19001;
        public static int LOG_ID_INCOMPLETE_INSTALL = 38002;
        public static int LOG_ID_INST_LOOKING_FOR_UPD = 38028;
        public static int LOG_ID_INST_REMINDER_NOT_EXPIRED = 38027;
        public static int LOG_ID_INST_RUNNING_UPDATE = 38030;
        public static int LOG_ID_INST_START = 38023;
        public static int LOG_ID_INST_START_SUCCESS = 38024;
        public static int LOG_ID_INST_TIMER_RESET = 38025;
        public static int LOG_ID_INST_UPD_FOUND = 38026;
        public static int LOG_ID_INST_UPD_NOT_FOUND = 38029;
        public static int LOG_ID_INSTALL_ERROR = 18006;
        public static int LOG_ID_INSTALLED_VER = 38017;
        public static int LOG_ID_INSTRUCTIONS_FOUND = 38009;
        public static int LOG_ID_JOB_QUEUE = 38021;
        public static int LOG_ID_JOB_TRANSFERRED = 38006;
        public static int LOG_ID_LAST_DOWNLOAD_VER = 38018;
        public static int LOG_ID_LOAD_LIB_ERROR = 19006;
        /// <summary>
        /// The log cleaner's error ids, 17001–17005, pair with the 37001–37003 ids for cleaning
        /// started, successful and failed. Those three line up with the LOG_MSG_LOG_CLEANING_ texts
        /// further down.
        /// </summary>
        public static int LOG_ID_LOG_CLEANER_DELETELOGFILES_ERROR = 17002;
        public static int LOG_ID_LOG_CLEANER_DELETELOGFILES_IO_ERROR = 17003;
        public static int LOG_ID_LOG_CLEANER_DELETELOGFOLDERS_ERROR = 17004;
        public static int LOG_ID_LOG_CLEANER_DELETELOGFOLDERS_IO_ERROR = 17005;
        public static int LOG_ID_LOG_CLEANER_GETDIRECTORYSIZE_ERROR = 17001;
        public static int LOG_ID_LOG_CLEANING_FAILED = 37003;
        public static int LOG_ID_LOG_CLEANING_STARTED = 37001;
        public static int LOG_ID_LOG_CLEANING_SUCCESSFUL = 37002;
        public static int LOG_ID_LOGLEVEL = 50001;
        public static int LOG_ID_MAX_AVAILABLE_UPDATE = 38034;
        public static int LOG_ID_RESET_DOWNLOAD_VER = 38016;
        public static int LOG_ID_SCHEMA_VER = 38019;
        public static int LOG_ID_SHUTDOWN = 38015;
        public static int LOG_ID_STOP_TRANSFER = 39005;
        public static int LOG_ID_STOP_TRANSFER_ERROR = 19009;
        public static int LOG_ID_SYNCH_DEVICE_IO_ERROR = 19022;
        public static int LOG_ID_SYNCH_INTERRUPTED_ERROR = 19020;
        public static int LOG_ID_SYNCH_LOCAL_IO_ERROR = 19021;
        public static int LOG_ID_SYNCH_NAME_CHANGE_ERROR = 19027;
        public static int LOG_ID_SYNCH_NODRIVE_ERROR = 19024;
        public static int LOG_ID_SYNCH_NOT_REMOVABLE_DRIVE_ERROR = 19047;
        /// <summary>
        /// 29003 is the only id in its block.
        /// </summary>
        public static int LOG_ID_TRANSFER_AND_SESION_INFO = 29003;
        public static int LOG_ID_UNSUPPORTED_FILES = 39004;
        public static int LOG_ID_UPDATE_DOWNLOAD_COMPLETE = 38012;
        public static int LOG_ID_UPDATE_NOT_REQUIRED = 38007;
        public static int LOG_ID_UPGRADE_ERROR = 18002;
        public static int LOG_ID_USAGE_DATA_UPLOAD_COMPLETE = 38040;
        public static int LOG_ID_USAGE_DATA_UPLOAD_STATUS = 38041;
        /// <summary>
        /// 38045 stands alone between the 38041 usage status and the 38050 block.
        /// </summary>
        public static int LOG_ID_LOG_UPLOAD_STATUS = 38045;
        public static int LOG_ID_USB_DETECT_ERROR = 19005;
        public static int LOG_ID_VERSION_NOT_FOUND = 38011;
        public static int LOG_ID_WRITE_SETTINGS_ERROR = 19016;
        public static int LOG_ID_WRITE_SETTINGS_ON_MACHINE_ERROR = 19026;
        public static int LOG_ID_WRITE_TLE_ERROR = 19008;
        public static int LOG_ID_WRITE_TRACK_LIST_ERROR = 19007;
        public static int LOG_ID_XML_ERROR = 18003;
        public static int LOG_ID_ZIPERR = 38022;

       
        /// <summary>
        /// 19029–19048 continue the 19xxx error run for data sources, media, album art and
        /// supported devices. 19040 is listed between 19037 and 19038.
        /// </summary>
        public static int LOG_ID_ITUNES_COM_ERROR = 19029;
        public static int LOG_ID_INVALID_IMAGE_FORMAT = 19030;
        public static int LOG_ID_INVALID_BBTHUMBS_FORMAT = 19031;
        public static int LOG_ID_DEVICE_CONNECT_ERROR = 19032;
        public static int LOG_ID_DATASOURCE_ATTACH_ERROR = 19033;
        public static int LOG_ID_DATASOURCE_LOAD_XML_ACCESS_ERROR = 19034;
        public static int LOG_ID_DATASOURCE_LOAD_XML_IO_ERROR = 19035;
        public static int log_ID_DATASOURCE_REFRESH_SUCCESS = 19036;
        public static int LOG_ID_DATASOURCE_LOAD_COM_ERROR = 19037;
        public static int LOG_ID_DATASOURCE_LOAD_CANCELLED = 19040;
        public static int LOG_ID_ALBUM_ART_CACHE = 19038;
        public static int log_ID_WMP_MEDIA_ITEM_HAS_NO_ID = 19039;
        public static int LOG_ID_WMP_ID_COLLISION = 19041;
        public static int LOG_ID_ITUNES_LIBRARYINFO = 19042;
        public static int LOG_ID_SUPPORTED_DEVICES_XML_NOT_FOUND = 19043;
        public static int LOG_ID_VERSION_INFO = 19044;
        public static int LOG_ID_SUPPORTED_DEVICES_IMAGES_NOT_FOUND = 19045;
        public static int LOG_ID_SUPPORTED_DEVICES_XML_INVALID_SIGNATURE = 19046;
        public static int LOG_ID_FILE_MISSING_ERROR = 19048;

        /// <summary>
        /// 38050–38056 add data-source, session and file-access ids after the upload status ids.
        /// </summary>
        public static int LOG_ID_DATASOURCE_LOAD_INFO = 38050;
        public static int LOG_ID_POST_SESSION_INFO = 38051;
        public static int LOG_ID_PRE_SESSION_INFO = 38052;
        public static int LOG_ID_FILE_ACCESS_COMMANDS_WRITE_ERROR = 38053;
        public static int LOG_ID_FILE_ACCESS_COMMANDS_READ_ERROR = 38054;
        public static int LOG_ID_FILE_ADAPTER_READ_IO_ERROR = 38055;
        public static int LOG_ID_FILE_ADAPTER_READ_ACCESS_ERROR = 38056;

        /* log messages */
        public static String MAX_SIZE = "DebugLogMaxSize";

        /// <summary>
        /// The message texts start here. Most LOG_MSG_ names mirror a LOG_ID_ name, for example
        /// LOG_MSG_CLOSE_LOG and LOG_ID_CLOSE_LOG.
        /// </summary>
        public static String LOG_MSG_CLOSE_LOG =
            "Closing current log and creating new log file.";

        public static String LOG_MSG_FILE_COPY_COMPLETE =
            "File copy complete.";

        /// <summary>
        /// This text and the next one share the "Transfers halted - " prefix and differ only in the
        /// stated cause.
        /// </summary>
        public static String LOG_MSG_FILE_COPY_DISCONNECTED_ERROR =
            "Transfers halted - device disconnected";

        public static String LOG_MSG_FILE_COPY_NOSPACE_ERROR =
            "Transfers halted - no memory";

        public static String LOG_MSG_FILE_DELETE_COMPLETE =
            "File removal complete.";

        /// <summary>
        /// Ends with ": ", so an appended folder path reads as a label followed by a value.
        /// LOG_MSG_SYNC_FILE_NOT_FOUND and LOG_MSG_SYNC_UNSUPPORTED_FILE end the same way.
        /// </summary>
        public static String LOG_MSG_FOLDER_DELETE = "Deleting folder: ";

        public static String LOG_MSG_FOLDER_DELETE_COMPLETE =
            "Folder removal complete.";

        public static String LOG_MSG_LOG_CLEANING_FAILED =
            "Log Cleaning Failed.";

        public static String LOG_MSG_LOG_CLEANING_STARTED =
            "Log Cleaning Started.";

        public static String LOG_MSG_LOG_CLEANING_SUCCESSFUL =
            "Log Cleaning Successful.";

        public static String LOG_MSG_STOP_TRANSFER =
            "Stopping the file transfer.";

        public static String LOG_MSG_SYNC_FILE_NOT_FOUND = "File Not Found: ";
        /// <summary>
        /// Ends with a colon but no space, unlike the other prefixed texts, so appended text
        /// follows it directly.
        /// </summary>
        public static String LOG_MSG_SYNC_INTERRUPTED_ERROR =
            "Synchronization Interrupted:";

        public static String LOG_MSG_SYNC_UNSUPPORTED_FILE =
            "Unsupported File: ";

        /// <summary>
        /// A subkey path with escaped backslashes and no hive prefix, so it is relative to
        /// whichever root key it is opened under.
        /// </summary>
        public static String LOG_REG_KEY =
            "Software\\ZalroLia\\GallaVia Media Sync\\Logging";

        public static String LOG_UPLOAD = "LogUpload";
        public static String SIGNATURE_INVALID =
            "The downloaded executable failed a signature validation check.";

        public static String UPDATE_NOT_REQUIRED =
            "Version does not require an update, or no update available.";

        public static String VERSION_INVALID =
            "The version is not supported or must be manually updated.";

        public static String VERSION_NOT_FOUND =
            "No update instructions found for the currently installed version.";

        public static String VISTA_FOLDER_FUNCTION_CALL_ON_XP =
            "This call can not be made on an XP machine.";

        /// <summary>
        /// Texts for an info adapter: two connection-string checks, then read and write failures
        /// split by cause into IO, access and data-transport errors.
        /// </summary>
        public static String INFO_ADAPTER_CONNECTION_STRING_EMPTY =
            "The ConnectionString can not be empty.";

        public static String INFO_ADAPTER_CONNECTION_STRING_NULL =
            "The ConnectionString can not be null.";

        public static String INFO_ADAPTER_READ_IO_ERROR =
            "IO error when trying to read the data.";

        public static String INFO_ADAPTER_READ_ACCESS_ERROR =
            "Access error when trying to read the data.";

        public static String INFO_ADAPTER_READ_DATATRANSPORT_ERROR =
            "DataTransport error when trying to read the data.";

        public static String INFO_ADAPTER_WRITE_IO_ERROR =
            "IO error when trying to write the data.";

        public static String INFO_ADAPTER_WRITE_ACCESS_ERROR =
            "Access error when trying to write the data.";

        public static String INFO_ADAPTER_WRITE_DATATRANSPORT_ERROR =
            "DataTransport error when trying to write the data.";

        //--------------- from data access ---------------
        public static String DATA_ACCESS_API_VALIDATE_DATASET_EXISTS =
            "There is no dataset for this infoType.";

        /// <summary>
        /// Data-access texts for checks on whether a dataset exists, whether its version is
        /// current, whether the class type matches and how indexes are used or set.
        /// </summary>
        public static String DATA_ACCESS_API_VALIDATE_VERSION_IS_UP_TO_DATE =
            "Dataset is not set to the most recent version.";


        public static String DATA_ACCESS_API_VALIDATE_FORMAT =
            "Class type does not match.";

        /// <summary>
        /// This text names the method to use instead, IList&lt;T&gt; GetInfoTypeData.
        /// </summary>
        public static String DATA_ACCESS_API_VALIDATE_HAS_INDEX =
            "Use IList<T> GetInfoTypeData.";

        public static String DATA_ACCESS_API_VALIDATE_INDEX_IS_IN_USE =
            "This index is currently in use.";

        public static String DATA_ACCESS_OBJECT_DEFINITIONS_INDEX_ALREADY_SET =
            "Index property is already set";
    }
}
