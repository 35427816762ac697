using System.Collections.Generic;

namespace QuickLod
{
    /// <summary>
    ///     Different utility functions and extensions.
    /// </summary>
    public static class Util
    {

        #region List extensions

        /// <summary>
        ///     Overload array.Contains because we can't use Linq since we
        ///     target .Net 3.5 (Unity 3.5.7)
        /// </summary>
        /// <typeparam name="T">Any type which overloads the equals operator.</typeparam>
        /// <param name="array">Collection to search through.</param>
        /// <param name="item">Item to find.</param>
        /// <returns>True if the collection contains the item</returns>
        public static bool Contains<T>(this IList<T> array, T item)
        {
            if (array == null)
            {
                return false;
            }

            for (int i = 0; i < array.Count; i++)
            {
                // Uses the element's own Equals, so elements must not be null.
                if (array[i].Equals(item))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        ///     Checks if an item is within an array based on its reference!
        ///     Useful if you dont want a hashcode based search shenanigans.
        /// </summary>
        /// <typeparam name="T">Typeless</typeparam>
        /// <param name="array">Array to search.</param>
        /// <param name="item">Item to find.</param>
        /// <returns>True if the collection contains the item.</returns>
        public static bool IsPresent<T>(this IList<T> array, object item)
            where T : class
        {
            // A null list or a null item always gives false.
            if (array == null || item == null)
            {
                return false;
            }

            for (int i = 0; i < array.Count; i++)
            {
                // With operands typed as T and object, == compares references, so overloaded ==
                // and Equals are not used.
                if (array[i] == item)
                {
                    return true;
                }
            }


            return false;
        }

        #endregion
    }
}
