using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;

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
        public static IEnumerable<T> SelectHierarchically<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children)
        {
            foreach (T item in source.OrEmpty())
            {
                yield return item;
                foreach (T child in children(item).SelectHierarchically(children))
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
    
        /// <summary>
        /// Turns a C format text into a String.Format one: each cFormat placeholder, in order,
        /// becomes {0}, {1}, ... with itemFormat as the item's format where it is not empty.
        /// </summary>
        public static string ToCSharpFormat(this string text, string cFormat, string itemFormat)
        {
            int index = 0;
            string escaped = text.Replace("{", "{{").Replace("}", "}}");
            return Regex.Replace(escaped, Regex.Escape(cFormat), m => "{" + index++ + (string.IsNullOrEmpty(itemFormat) ? string.Empty : ":" + itemFormat) + "}");
        }

        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dic, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (var pair in pairs)
                dic.Add(pair.Key, pair.Value);
        }

        /// <summary>
        /// The picture in the file, scaled down to fit width by height, as PNG.
        /// </summary>
        public static byte[] GetResizedImage(string file, int width, int height)
        {
            BitmapFrame frame = BitmapFrame.Create(new Uri(Path.GetFullPath(file)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            double scale = Math.Min(1.0, Math.Min(width / (double)frame.PixelWidth, height / (double)frame.PixelHeight));
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(new TransformedBitmap(frame, new ScaleTransform(scale, scale))));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
