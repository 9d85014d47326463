using ZENSANIA.DataTransfer;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Compares values by reference first, then by content when both are byte arrays.
    /// </summary>
    public static class EqualityComparer
    {
        /// <summary>
        /// Two non-null objects that are not both byte arrays count as unequal even when Equals
        /// would say otherwise. For example, [1,2] and [1,2] are equal, while [1,2] and [1,2,0] are
        /// not.
        /// </summary>
        public static bool BinaryEquals(object binaryValue1, object binaryValue2)
        {
            if (binaryValue1 == binaryValue2) return true;
            var value1 = binaryValue1 as byte[];
            var value2 = binaryValue2 as byte[];
            if (value1 != null && value2 != null)
            {
                if (value1.Length != value2.Length) return false; //different size BLOBs are definitely not the same
                for (int i = 0; i < value1.Length; i++) //look at every byte since there is no consistent termination pattern
                    if (value1[i] != value2[i]) return false;   //if any bytes are different, they are not equal
                return true; //all bytes are equal - return true
            }
            return false; //one item is null but the other is not - return false
        }

    }
}
