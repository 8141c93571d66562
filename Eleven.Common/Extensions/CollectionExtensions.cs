/*
 * Wraps any sequence as a ReadOnlyCollection and finds an item's index by predicate, scanning the
 * list in order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Eleven.Common.Extensions
{
    public static class CollectionExtensions
    {
        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items)
        {
            // ToList copies the items, so later changes to the source don't show in the wrapper; a
            // null source throws.
            return new ReadOnlyCollection<T>(items.ToList());
        }

        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this ReadOnlyCollection<T> items, Predicate<T> match)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (match(items[i]))
                    return i;
            }
            return -1;
        }
    }
}
