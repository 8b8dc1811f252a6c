using System;
using System.Collections.Generic;
using System.Linq;

namespace TouchBasedUI.Common
{
    public static class Helpers
    {
        /// <summary>
        /// Two null lists are equal; otherwise the items are compared in order.
        /// </summary>
        public static bool IsCollectionsEquals<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return a.SequenceEqual(b);
        }

        /// <summary>
        /// The value under the key, or the type's default when the key is missing.
        /// </summary>
        public static TValue FindObject<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key)
        {
            TValue value;
            return dic.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static void AddToDicIfNotExist<TKey>(IDictionary<TKey, object> dic, object value, TKey key)
        {
            if (!dic.ContainsKey(key))
                dic.Add(key, value);
        }

        public static IEnumerable<T> OrEmpty<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// The items and, depth first, all their descendants.
        /// </summary>
        public static IEnumerable<T> SelectHeirarchically<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children)
        {
            foreach (T item in source.OrEmpty())
            {
                yield return item;
                foreach (T child in children(item).SelectHeirarchically(children))
                    yield return child;
            }
        }

        /// <summary>
        /// Compares numbers by value whatever their boxed type, so a boxed ushort equals the enum
        /// member of the same value; anything else compares as object.Equals does.
        /// </summary>
        public static new bool Equals(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToInt64(a) == Convert.ToInt64(b);
            return object.Equals(a, b);
        }

        static bool IsNumber(object o)
        {
            return o is Enum || o is ushort || o is short || o is int || o is uint || o is byte || o is long;
        }
    }
}
