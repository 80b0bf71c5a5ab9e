/*
 * The app's own settings under HKCU REGKEY_SETTINGS, read and written like DefaultMediaSource:
 * flags are stored as DWORD 1 or 0, and a missing value gives the getter's default. The Windows
 * theme is read from the shell's ThemeManager key.
 */
using System;
using Microsoft.Win32;

namespace Torrora.Application.Utilities
{
   public static partial class RegistryManager
   {
      public static bool GetDynamicMemoryBarSetting()
      {
         return getSettingsFlag( REGVAL_DYNAMIC_MEMORY_BAR, false );
      }

      public static void SetDefaultPictureSource( int value )
      {
         setRegKey( REGKEY_SETTINGS, REGVAL_DEFAULTPICTURESOURCE, value, Registry.CurrentUser );
      }

      public static bool GetPreservePictureQuality()
      {
         return getSettingsFlag( REGVAL_PRESERVE_PICTURE_QUALITY, false );
      }

      public static void SetPreservePictureQuality( bool value )
      {
         setRegKey( REGKEY_SETTINGS, REGVAL_PRESERVE_PICTURE_QUALITY, value ? 1 : 0, Registry.CurrentUser );
      }

      public static bool DoesPreservePictureQualityKeyExist()
      {
         return getRegKey( REGKEY_SETTINGS, REGVAL_PRESERVE_PICTURE_QUALITY, Registry.CurrentUser ) != null;
      }

      public static bool GetShowEncryptionReminderSetting()
      {
         return getSettingsFlag( REGVAL_SHOW_ENCRYPTION_REMINDER, true );
      }

      public static void SetShowEncryptionReminderSetting( bool value )
      {
         setRegKey( REGKEY_SETTINGS, REGVAL_SHOW_ENCRYPTION_REMINDER, value ? 1 : 0, Registry.CurrentUser );
      }

      /// <summary>
      /// The classic look is on when no visual style is active (ThemeActive is not "1").
      /// </summary>
      public static bool IsWindowsClassicTheme()
      {
         object value = getRegKey( REGKEY_THEMEMANAGER, REGVAL_THEMEACTIVE, Registry.CurrentUser );
         return !( "1".Equals( Convert.ToString( value ) ) );
      }

      private static bool getSettingsFlag( string valueName, bool defaultValue )
      {
         // A DWORD and the strings True/False both convert.
         object value = getRegKey( REGKEY_SETTINGS, valueName, Registry.CurrentUser );
         return Convert.ToBoolean( value ?? defaultValue );
      }

      public const string REGVAL_DEFAULTPICTURESOURCE      = "DefaultPictureSource";
      public const string REGVAL_DYNAMIC_MEMORY_BAR        = "DynamicMemoryBar";
      public const string REGVAL_PRESERVE_PICTURE_QUALITY  = "PreservePictureQuality";
      public const string REGVAL_SHOW_ENCRYPTION_REMINDER  = "ShowEncryptionReminder";

      public const string REGKEY_THEMEMANAGER = "Software\\Microsoft\\Windows\\CurrentVersion\\ThemeManager";
      public const string REGVAL_THEMEACTIVE  = "ThemeActive";
   }
}
