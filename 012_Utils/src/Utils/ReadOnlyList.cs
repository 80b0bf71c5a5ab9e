/*
 * A list that cannot be changed through IList; Empty is a shared list with no items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torrora.Application.Utilities
{
    public class ReadOnlyList<T> : ReadOnlyCollection<T>
    {
        public static readonly ReadOnlyList<T> Empty = new ReadOnlyList<T>(new T[0]);

        public ReadOnlyList(IList<T> list)
            : base(list)
        {
        }
    }
}
