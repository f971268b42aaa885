using System;

namespace VallaTra.Utils
{
    /// <summary>
    /// Hands out the values of an enum in declaration order, starting from the first and going
    /// back to it after the last.
    /// </summary>
    public class EnumGenerator<T> where T : struct
    {
        private readonly T[] values = (T[])Enum.GetValues(typeof(T));
        private int index;

        public T GetNext()
        {
            T value = values[index];
            index = (index + 1) % values.Length;
            return value;
        }
    }
}
