using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace TalvaZo.Common.Comparers
{
    /// <summary>
    /// Orders enum values by the Order of their Display attribute; a value without one counts as 0.
    /// </summary>
    public class DisplayOrderComparer<T> : IComparer<T>
    {
        public int Compare(T x, T y) => GetOrder(x).CompareTo(GetOrder(y));

        private static int GetOrder(T value) =>
            typeof(T).GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetOrder() ?? 0;
    }
}
