/*
 * Holds one set of values for a usage-data upload: a numeric pin, a model, a version string, and a
 * second version given both as a number and as a string.
 */
namespace Torrora.Application.Logging
{
   public class UsageDataUploadData
   {
      private readonly uint   _pin;
      private readonly string _model;
      private readonly string _javaAppsVersion;
      private readonly uint   _iTunesVersionInt;
      private readonly string _iTunesVersionString;

      /// <summary>
      /// All five values are fixed here and only read back through the properties below; strings
      /// are stored as passed, including null.
      /// </summary>
      public UsageDataUploadData( uint pin, string model, string javaAppsVersion, uint iTunesVersionNumber, string iTunesVersionString )
      {
         _pin                 = pin;
         _model               = model;
         _javaAppsVersion     = javaAppsVersion;
         _iTunesVersionInt    = iTunesVersionNumber;
         _iTunesVersionString = iTunesVersionString;
      }

      #region Accessors

      public string JavaAppsVersion
      {
         get
         {
            return ( _javaAppsVersion );
         }
      }

      public string Model
      {
         get
         {
            return ( _model );
         }
      }

      public uint Pin
      {
         get
         {
            return ( _pin );
         }
      }

      public uint ITunesVersionNumber
      {
         get
         {
            return ( _iTunesVersionInt );
         }
      }

      public string ITunesVersionString
      {
         get
         {
            return ( _iTunesVersionString );
         }
      }

      #endregion
   }
}
