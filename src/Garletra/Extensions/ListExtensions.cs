/*
 * Picks a random element; Range's integer maximum is exclusive, so the index stays in bounds, and
 * empty input throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garletra.Extensions
{
	public static class ListExtensions
    {
        public static T Random<T>(this List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static T Random<T>(this T[] array)
        {
            return array[UnityEngine.Random.Range(0, array.Length)];
        }
    }
}
