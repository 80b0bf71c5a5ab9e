/*
 * Holds a log folder's name, full path, size and creation date, and orders folders by that date
 * only. Sorting a list of them puts the newest first by default, or the oldest first once
 * SortAscending is set.
 */
using System;

namespace Torrora.Application.Logging
{
    public class LogFolder : IComparable<LogFolder>
    {
        private readonly string _name;
        private readonly string _fullName;
        private readonly long _size;
        private DateTime _createdDate;
        /// <summary>
        /// This flag is static, so it is shared by every instance and every sort in the process.
        /// Its default of false makes CompareTo order the newest first.
        /// </summary>
        private static bool __isSortAscending;

        public LogFolder(string name, string fullName, long size, DateTime createdDate)
        {
            _name = name;
            _fullName = fullName;
            _size = size;
            _createdDate = createdDate;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string FullName
        {
            get
            {
                return _fullName;
            }
        }

        public long Size
        {
            get
            {
                return _size;
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
        }

        /// <summary>
        /// Name, path and size play no part, so two folders created at the same instant compare
        /// equal. The other folder's date is read directly, so other must not be null.
        /// </summary>
        public int CompareTo(LogFolder other)
        {
            if (__isSortAscending)
                return _createdDate.CompareTo(other._createdDate);
            else
                return other.CreatedDate.CompareTo(_createdDate);
        }

        public static bool SortAscending
        {
            get { return __isSortAscending; }
            set { __isSortAscending = value; }
        }
    }
}
