/*
 * A dotted version number such as 3.1.0.0. Parts are compared numerically from the left and a
 * missing part counts as 0, so 3.1 equals 3.1.0.0. Null, empty text and "-1" stand for "no
 * version" and compare lower than every real version; other text that is not a dotted number
 * throws FormatException, and a part too large for an int throws OverflowException.
 */
using System;
using System.Globalization;

namespace Torrora.Application.Utilities
{
    public sealed class VersionInfo : IComparable<VersionInfo>
    {
        private readonly int[] _parts;

        public VersionInfo()
        {
            _parts = new[] { 0, 0, 0, 0 };
        }

        public VersionInfo(string version)
        {
            if (String.IsNullOrEmpty(version) || version == "-1")
            {
                _parts = null;
                return;
            }

            string[] texts = version.Trim().Split('.');
            _parts = new int[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                _parts[i] = Int32.Parse(texts[i], NumberStyles.None, CultureInfo.InvariantCulture);
            }
        }

        public int CompareTo(VersionInfo other)
        {
            if (ReferenceEquals(other, null) || other._parts == null)
                return _parts == null ? 0 : 1;
            if (_parts == null)
                return -1;

            int length = Math.Max(_parts.Length, other._parts.Length);
            for (int i = 0; i < length; i++)
            {
                int mine = i < _parts.Length ? _parts[i] : 0;
                int theirs = i < other._parts.Length ? other._parts[i] : 0;
                if (mine != theirs)
                    return mine < theirs ? -1 : 1;
            }
            return 0;
        }

        private static int Compare(VersionInfo left, VersionInfo right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null) ? 0 : -1;
            return left.CompareTo(right);
        }

        public static bool operator <(VersionInfo left, VersionInfo right) { return Compare(left, right) < 0; }
        public static bool operator >(VersionInfo left, VersionInfo right) { return Compare(left, right) > 0; }
        public static bool operator <=(VersionInfo left, VersionInfo right) { return Compare(left, right) <= 0; }
        public static bool operator >=(VersionInfo left, VersionInfo right) { return Compare(left, right) >= 0; }

        public static bool operator ==(VersionInfo left, VersionInfo right)
        {
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return ReferenceEquals(left, right);
            return left.CompareTo(right) == 0;
        }

        public static bool operator !=(VersionInfo left, VersionInfo right) { return !(left == right); }

        public override bool Equals(object obj)
        {
            return this == (obj as VersionInfo);
        }

        public override int GetHashCode()
        {
            // Trailing zero parts are left out, so versions that compare equal hash alike.
            int hash = 0;
            int length = _parts == null ? 0 : _parts.Length;
            while (length > 0 && _parts[length - 1] == 0)
                length--;
            for (int i = 0; i < length; i++)
                hash = hash * 31 + _parts[i];
            return hash;
        }

        public override string ToString()
        {
            if (_parts == null)
                return String.Empty;
            return String.Join(".", Array.ConvertAll(_parts, p => p.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
