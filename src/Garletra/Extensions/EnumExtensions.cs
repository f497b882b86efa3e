/*
 * Tests whether all bits of flag are also set in keys; a zero flag always yields true.
 */
using System;

namespace Garletra.Extensions
{
	public static class EnumExtensions
    {
        public static bool HasFlag(this Enum keys, Enum flag)
        {
            long keysValue = Convert.ToInt64(keys);
            long flagValue = Convert.ToInt64(flag);

            return (keysValue & flagValue) == flagValue;
        }
    }
}
