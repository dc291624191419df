/*
 * Shallow array copy and element-wise equality helpers; a null input is copied as null, and two
 * null arrays compare equal.
 */
using System;

namespace ZalraVo.Terminal.Common.Miscellaneous
{
    public static class Arrays
    {
        public static T[] CopyArray<T>(T[] arInput)
        {
            if (arInput == null)
                return null;

            // Elements are copied as they are, so reference-type elements are shared with the
            // input array.
            T[] ar = new T[arInput.Length];
            Array.Copy(arInput, ar, arInput.Length);
            return ar;
        }

        public static bool IsEquals<T>(T[] ar1, T[] ar2)
        {
            if (ar1 == null && ar2 == null)
                return true;
            else if ((ar1 == null && ar2 != null) ||
                      (ar1 != null && ar2 == null) ||
                      (ar1.Length != ar2.Length))
            {
                return false;
            }

            for (int i = 0; i < ar1.Length; i++)
            {
                // Equals is called on ar1's element, so ar1 must hold no null elements.
                if (!ar1[i].Equals(ar2[i]))
                    return false;
            }

            return true;
        }
    }
}
