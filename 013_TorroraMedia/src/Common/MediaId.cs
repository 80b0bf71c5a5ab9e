/*
 * Identities of media items. Two ids are equal when they name the same item, so ids work as
 * dictionary keys and compare with ==.
 */
namespace Torrora.Media.Common
{
    public abstract class MediaId
    {
    }

    public sealed class IntegerMediaId : MediaId
    {
        public IntegerMediaId(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }

        public override bool Equals(object obj)
        {
            IntegerMediaId other = obj as IntegerMediaId;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool operator ==(IntegerMediaId left, IntegerMediaId right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(IntegerMediaId left, IntegerMediaId right)
        {
            return !(left == right);
        }
    }
}
