/*
 * Reads and writes the product's settings in the Windows registry: per-user values under
 * CurrentUser and machine-wide ones under LocalMachine. Most getters go through getRegKey, which
 * returns null when the key or value is absent, and then cast the result. So a missing value gives
 * null or the getter's own default, while a value of another type throws InvalidCastException.
 * Writes go through setRegKey, which creates the key when needed and ignores failures. GetValue
 * and GetLoggingValue instead catch everything and return the supplied default.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using Microsoft.Win32;
using Torrora.Application.Utilities.Constants;


namespace Torrora.Application.Utilities
{
   public static partial class RegistryManager
   {
      public static string       getRegisteredOrganization()
      {
         object value = getRegKey( REGKEY_REGISTEREDORGANIZATION, REGVAL_REGISTEREDORGANIZATION, Registry.LocalMachine );
         return ( String )value;
      }

		// "Software\\ZalroLia\\GallaVia Media Sync\\AutoUpdate"
		// Reg value names:
		// "CheckOnStartup"
		// "SchemaFile"
		// "SchemaPath"
		// "SchemaURL"
		// "UpdateStatus"
		// "UpdatePath"
		//

      public static void      SetAutoUpdateKey( string keyAttribute, string value )
      {
         setRegKey( REGKEY_UPDATE, keyAttribute, value, Registry.CurrentUser );
      }

      public static VersionInfo  GetVersionDownloaded()
      {
         // The as cast turns a missing or non-string value into null before VersionInfo receives
         // it.
         string strVersion = getRegKey( REGKEY_UPDATE, REGVAL_VERSION_DOWNLOADED, Registry.CurrentUser ) as string;
         return ( new VersionInfo( strVersion ) );
      }

      public static string       GetDownloadDate()
      {
         return ( string )getRegKey( REGKEY_UPDATE, REGVAL_UPDATE_DOWNLOAD_DATE, Registry.CurrentUser );
      }

      public static string       GetUpdatePath()
      {
         return ( string )getRegKey( REGKEY_UPDATE, REGVAL_UPDATE_PATH, Registry.CurrentUser );
      }

      public static int?         GetUpdateStatus()
      {
         // A DWORD value unboxes to int?, a missing one gives null, and a string value throws
         // InvalidCastException.
         return (int?) getRegKey( REGKEY_UPDATE, REGVAL_UPDATE_STATUS, Registry.CurrentUser );
      }

      public static bool        GetCheckOnStartUp()
      {
         object value = getRegKey( REGKEY_UPDATE, REGVAL_CHECK_ON_STARTUP, Registry.CurrentUser );

         // A missing value defaults to true; a stored DWORD 0 or the string False converts to
         // false.
         return ( Convert.ToBoolean( value ?? true ) );
      }

      public static string   getUpdateFolderPath()
      {
         return ( string )getRegKey( REGKEY_UPDATE, REGVAL_SCHEMA_PATH, Registry.LocalMachine );
      }

      public static VersionInfo  GetInstalledVersion()
      {
         // When the install key has no version, the version of the running program is used, as
         // in GetRunningVersion.
         string strInstallVersion = getRegKey( REGKEY_INSTALL, REGVAL_VERSION_CURRENT, Registry.LocalMachine ) as string;
         if( strInstallVersion == null )
         {
            strInstallVersion =
               ( Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly() ).GetName().Version.ToString();
         }

         return ( new VersionInfo( strInstallVersion ) );
      }

      public static VersionInfo  GetRunningVersion()
      {
         string strVersion =
            ( Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly() ).GetName().Version.ToString();
         return ( new VersionInfo( strVersion ) );
      }

      public static string       GetUpdateSchemaName()
      {
         return ( string )getRegKey( REGKEY_UPDATE, REGVAL_SCHEMA_FILE, Registry.LocalMachine );
      }

      public static string       GetUpdateSchemaUrl()
      {
         return ( string )getRegKey( REGKEY_UPDATE, REGVAL_SCHEMA_URL, Registry.LocalMachine );
      }

      public static string       getSupportedDevicesXmlUrl()
      {
         return ( string )getRegKey( REGKEY_SUPPORTED_DEVICES, REGVAL_SUPPORTED_DEVICES_XML_URL, Registry.LocalMachine );
      }

      public static string getUberDebugSetting()
      {
         return ( string )getRegKey( REGKEY_DEBUGSETTINGS, REGVAL_ENABLEUBERDEBUGGING, Registry.CurrentUser );
      }

      public static int getDefaultMediaSource()
      {
         // A missing value gives 0; a value that is not a DWORD makes the cast throw.
         int? val = (int?) getRegKey( REGKEY_SETTINGS, REGVAL_DEFAULTMEDIASOURCE, Registry.CurrentUser );

         if( !val.HasValue )
            return 0;

         return Convert.ToInt32( val );
      }

      public static void setDefaultMediaSource( int value )
      {
         setRegKey( REGKEY_SETTINGS, REGVAL_DEFAULTMEDIASOURCE, value, Registry.CurrentUser );
      }

      public static string getWindowsMediaPlayerLibraryId()
      {
         return ( string )getRegKey( REGKEY_SETTINGS, REGVAL_WMP_LIBRARY_ID, Registry.CurrentUser );
      }

      public static void setWindowsMediaPlayerLibraryId( string value )
      {
         setRegKey( REGKEY_SETTINGS, REGVAL_WMP_LIBRARY_ID, value, Registry.CurrentUser );
      }

      public static int GetValue( string keyPath, string regValue, int defaultValue )
      {
         try
         {
            // A missing key returns the default. A missing value makes the unboxing cast throw
            // NullReferenceException, and the catch turns that into the default too, as it does
            // for a value that is not a DWORD.
            RegistryKey rk;
            rk = Registry.CurrentUser.OpenSubKey( keyPath, false );

            if( rk != null )
            {
               using( rk ) return ( int )rk.GetValue( regValue );
            }
         }
         catch
         {
            return defaultValue;
         }

         return defaultValue;
      }

      public static int GetLoggingValue( string regValue, int defaultValue )
      {
         try
         {
            // Same fallback rules as GetValue, but reads the machine-wide key named by
            // LogConstants.LOG_REG_KEY; OpenLog uses it for the debug level.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey( LogConstants.LOG_REG_KEY, false );

            if ( rk != null )
            {
               using( rk ) return ( int )rk.GetValue( regValue );
            }
         }
         catch
         {
            return defaultValue;
         }

         return defaultValue;
      }

      public static void      setBbThumbsKey( string keyAttribute, string value )
      {
         setRegKey( REGKEY_BBTHUMBS, keyAttribute, value, Registry.CurrentUser );
      }

      public static string getHostId()
      {
         return ( string )getRegKey( REGKEY_BBTHUMBS, REGVAL_HOST_PIN, Registry.CurrentUser );
      }

      public static ulong getCurrentThumbMtpIndex()
      {
         // The value is parsed from its string form, so a DWORD 42 and a string 42 both give 42; a
         // negative or non-numeric value throws.
         object val = getRegKey( REGKEY_BBTHUMBS, REGVAL_CURRENT_THUMB_MTP_INDEX, Registry.CurrentUser );
         if( val == null )
            return 0;

         return ulong.Parse( val.ToString(), NumberStyles.Integer );
      }


		//
		// local utils
		//

      private static object getRegKey( string keyPath, string valueName, RegistryKey keyType )
      {
         // Opens the key read-only and leaves null for a missing key or value; other errors, such
         // as denied access, reach the caller.
         object value = null;
         RegistryKey rk = keyType.OpenSubKey( keyPath, false );

         if( rk != null )
         {
            using( rk ) value = rk.GetValue( valueName );
         }

         return value;
      }

      /// <summary>
      /// CreateSubKey opens the key for writing or creates it with any missing parents; every error
      /// is discarded, so a failed write is silent.
      /// </summary>
      private static void setRegKey( string keyPath, string strKeyAttrib, object value, RegistryKey keyType )
      {
         try
         {
            RegistryKey rk = keyType.CreateSubKey( keyPath );

            if( rk != null )
            {
               using( rk ) rk.SetValue( strKeyAttrib, value );
            }
         }
         catch
         {
         }
      }

		#region Registry Keys and Values

      /// <summary>
      /// Key paths are relative to the hive each getter passes in: REGKEY_INSTALL is read from
      /// LocalMachine, and REGKEY_UPDATE from either hive depending on the value.
      /// </summary>
      public const string REGKEY_INSTALL             = "Software\\ZalroLia\\Common\\Installations\\Media Sync";
      public const string REGKEY_UPDATE              = "Software\\ZalroLia\\GallaVia Media Sync\\AutoUpdate";
      public const string REGVAL_CHECK_ON_STARTUP    = "CheckOnStartup";
      public const string REGVAL_SCHEMA_FILE         = "SchemaFile";
      public const string REGVAL_SCHEMA_PATH         = "SchemaPath";
      public const string REGVAL_SCHEMA_URL          = "SchemaURL";
      public const string REGVAL_UPDATE_DOWNLOAD_DATE= "UpdateDownloadDate";
      public const string REGVAL_UPDATE_PATH         = "UpdatePath";
      public const string REGVAL_UPDATE_STATUS       = "UpdateStatus";
      public const string REGVAL_VERSION_CURRENT     = "InstallVersion";
      public const string REGVAL_VERSION_DOWNLOADED  = "VersionDownloaded";

      public const string REGKEY_SUPPORTED_DEVICES   = "Software\\ZalroLia\\GallaVia Media Sync\\Supported Devices";
      public const string REGVAL_SUPPORTED_DEVICES_XML_URL    = "deviceXmlURL";

		public const string REGKEY_LOGGING				= "Software\\ZalroLia\\GallaVia Media Sync\\Logging";
      public const string REGKEY_DEBUGLOGLEVEL = "DebugLogLevel";

      public const string REGKEY_DEBUGSETTINGS       = "Software\\ZalroLia\\GallaVia Media Sync\\Debug";
      public const string REGVAL_ENABLEUBERDEBUGGING = "EnableUberDebugMode";

      public const string REGKEY_BBTHUMBS            = "Software\\ZalroLia\\GallaVia Media Sync\\BBThumbs";
      public const string REGVAL_HOST_PIN            = "HostPin";
      public const string REGVAL_CURRENT_THUMB_MTP_INDEX = "MtpLsIndex";

      public const string REGKEY_SETTINGS            = "Software\\ZalroLia\\GallaVia Media Sync\\Settings";
      public const string REGVAL_DEFAULTMEDIASOURCE  = "DefaultMediaSource";
      public const string REGVAL_WMP_LIBRARY_ID      = "WMPLibraryId";

      public const string REGKEY_REGISTEREDORGANIZATION = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
      public const string REGVAL_REGISTEREDORGANIZATION = "RegisteredOrganization";
		#endregion

   }
}
