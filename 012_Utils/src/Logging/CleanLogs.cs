/*
 * Measures every subfolder of a log directory and, once their total size exceeds a megabyte limit,
 * deletes from the front of the sorted folder list until the remaining total drops below a
 * fraction of that limit. BeginClean drives the work. GetDirectoryInformation fills _logFolderList
 * and _totalLogSize, which the delete methods then consume, so it must run first. With no keyword
 * whole folders are deleted; with one, only matching files inside each folder. Progress and errors
 * go to the shared BBMSLogger.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Torrora.Application.Utilities.Constants;

namespace Torrora.Application.Logging
{
   public class CleanLogs
   {
      #region Private Members

      private readonly string _appLogDirectory = "";
      private List<LogFolder> _logFolderList;
      private long            _totalLogSize;
      private readonly string _fileNameKeyword = "";
      private readonly long _maxLogSize;
      private readonly double _logFolderTargetPercentage;

      #endregion

      #region Constructor

      public CleanLogs( string sAppLogDirectory, int iMaxLogSize, double dblLogFolderTargetPercentage )
      {
         _appLogDirectory           = sAppLogDirectory;

         // The product is computed in int before widening, so iMaxLogSize must stay below 2048 for
         // a positive limit; 50 gives 52,428,800 bytes.
         _maxLogSize                = ( iMaxLogSize * Constants.Megabyte );
         _logFolderTargetPercentage = dblLogFolderTargetPercentage;
      }

      public CleanLogs( string sAppLogDirectory, string sFileNameKeyword, int iMaxLogSize, double dblLogFolderTargetPercentage )
      {
         _appLogDirectory           = sAppLogDirectory;
         _fileNameKeyword           = sFileNameKeyword;

         _maxLogSize                = ( iMaxLogSize * Constants.Megabyte );
         _logFolderTargetPercentage = dblLogFolderTargetPercentage;
      }

      #endregion

      #region Public Functions

      /// <summary>
      /// Cleans up the log directories:
      /// </summary>
      /// <returns>Returns true if the log directories are within the upper bound max limit and log size is reduced to the lower bound target.</returns>
      public bool BeginClean()
      {
         LogManager.BBMSLogger.WriteToLog( LogConstants.LOG_ID_LOG_CLEANING_STARTED );

         // Stays false when the total is at or below the limit, so false means either that no
         // cleaning was needed or that a delete pass failed.
         bool   bSuccess     = false;

         _totalLogSize       = GetDirectoryInformation();

         if( _totalLogSize > _maxLogSize )
         {
            bSuccess           = DeleteLogs();

            if( !bSuccess )
            {
               LogManager.BBMSLogger.WriteToLog( LogConstants.LOG_ID_LOG_CLEANING_FAILED );
            }
            else
            {
               LogManager.BBMSLogger.WriteToLog( LogConstants.LOG_ID_LOG_CLEANING_SUCCESSFUL );
            }
         }

         return ( bSuccess );
      }

      #endregion

      #region Private Functions

      private long GetDirectoryInformation()
      {
         long lTotalSize = 0;

         _logFolderList = new List<LogFolder>();
         DirectoryInfo diLogFolder = new DirectoryInfo( _appLogDirectory );

         DirectoryInfo[] diDirectories = diLogFolder.GetDirectories();

         foreach( DirectoryInfo diDirectory in diDirectories )
         {
            long lSize = GetDirectorySize( diDirectory );

            lTotalSize += lSize;

            // Converting the creation time to its string form and back drops fractions of a
            // second.
            _logFolderList.Add( new LogFolder( diDirectory.Name, diDirectory.FullName, lSize, DateTime.Parse( diDirectory.CreationTime.ToString() ) ) );
         }

         // Deletion walks this list from the front, so the order LogFolder defines decides which
         // folders go first.
         LogFolder.SortAscending = true;
         _logFolderList.Sort();

         return ( lTotalSize );
      }

      /// <summary>
      /// Sums file lengths recursively; if listing fails, the error is logged and the partial sum
      /// so far is returned.
      /// </summary>
      private long GetDirectorySize( DirectoryInfo diDirectoryInfo )
      {
         long lSize = 0;

         if( !Directory.Exists( diDirectoryInfo.FullName ) )
            return ( lSize );

         try
         {
            FileInfo[] oFiles = diDirectoryInfo.GetFiles();

            if( oFiles.Length > 0 )
            {
               for( int i = 0, j = oFiles.Length; i < j; i++ )
               {
                  lSize += oFiles[ i ].Length;
               }
            }

            DirectoryInfo[] oDirectories = diDirectoryInfo.GetDirectories();

            if( oDirectories.Length > 0 )
            {
               for( int i = 0, j = oDirectories.Length; i < j; i++ )
               {
                  lSize += GetDirectorySize( oDirectories[ i ] );
               }
            }
         }
         catch( Exception e )
         {
            LogManager.BBMSLogger.WriteExceptionToLog( e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION );
         }

         return ( lSize );
      }

      private bool DeleteLogs()
      {
         return ( _fileNameKeyword == "" ? DeleteLogFolders() : DeleteLogFiles() );
      }

      private bool DeleteLogFiles()
      {
         bool bSuccess = false;

         long lSize = 0;
         long lTotalSize = _totalLogSize;
         // A 52,428,800-byte limit at 0.8 gives a target of 41,943,040 bytes; deleting stops once
         // the running total goes below it.
         long lMaxTargetSize = (long)( _maxLogSize * _logFolderTargetPercentage );
         bool bTargetReached = false;

         try
         {
            foreach( LogFolder item in _logFolderList )
            {
               try
               {
                  DirectoryInfo di = new DirectoryInfo( item.FullName );
                  FileInfo[] Files = di.GetFiles();

                  if( Files.Length > 0 )
                  {
                     for( int i = 0, j = Files.Length; i < j; i++ )
                     {
                        // IndexOf >= 0 matches the keyword anywhere in the name. Only files
                        // directly in each folder are considered, although folder sizes include
                        // subfolders.
                        if( Files[ i ].Name.IndexOf( _fileNameKeyword ) >= 0 )
                        {
                           lSize = Files[ i ].Length;

                           File.Delete( Files[ i ].FullName );

                           lTotalSize -= lSize;

                           if( lTotalSize < lMaxTargetSize )
                           {
                              bTargetReached = true;
                              break;
                           }
                        }
                     }
                  }
               }
               catch( Exception e )
               {
                  LogManager.BBMSLogger.WriteExceptionToLog( e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION );
               }

               // The inner break leaves only the file loop, so this flag carries it out of the
               // folder loop.
               if( bTargetReached )
                  break;
            }
            // Set once the loop ends, whether or not the target was reached.
            bSuccess = true;
         }
         catch( Exception e )
         {
            LogManager.BBMSLogger.WriteExceptionToLog( e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION );
         }

         return ( bSuccess );
      }

      private bool DeleteLogFolders()
      {
         bool bSuccess = false;

         long lTotalSize     = _totalLogSize;
         long lMaxTargetSize = (long)( _maxLogSize * _logFolderTargetPercentage );

         try
         {
            foreach( LogFolder item in _logFolderList )
            {
               try
               {
                  // A folder's size is subtracted only after the folder is deleted; a failed
                  // delete is logged and the next folder is tried.
                  Directory.Delete( item.FullName, true );

                  lTotalSize -= item.Size;

                  if( lTotalSize < lMaxTargetSize )
                     break;
               }
               catch( Exception e )
               {
                  LogManager.BBMSLogger.WriteExceptionToLog( e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION );
               }
            }

            bSuccess = true;
         }
         catch( Exception e )
         {
            LogManager.BBMSLogger.WriteExceptionToLog( e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION );
         }

         return ( bSuccess );

      }

      #endregion
   }
}
