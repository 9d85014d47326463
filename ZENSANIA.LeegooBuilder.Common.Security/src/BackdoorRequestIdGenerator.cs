/*
 * Generates random eight-digit request IDs that encode a type: GenerateId draws numbers until
 * their digit sum, reduced by CrossSum to at most two digits, equals the type's integer value.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ZENSANIA.LeegooBuilder.Common.Security
{
    public class BackdoorRequestIdGenerator
    {
        private long CrossSum(long iNumber)
        {
            var value = iNumber.ToString();
            iNumber = 0;

            var lstInts = new List<int>();

            foreach (var item in value)
            {
                lstInts.Add(Convert.ToInt32(item.ToString()));
            }

            foreach (var item in lstInts)
            {
                iNumber += item;
            }

            return iNumber;
        }

        public string GenerateId(Constants.BackdoorRequestIdTypes type)
        {
            var id = (long)0;

            var crossSum = (long)(-1);

            // Example: 12345678 sums to 36, which already has two digits. Drawn IDs give sums from
            // 1 to 71, so a type value outside that range never ends the loop.
            while (crossSum != ((int)type))
            {
                id = RandomNumberGenerator.GetInt32(10000000, 99999999);
                crossSum = CrossSum(id);
                while (crossSum.ToString().Length > 2)
                {
                    crossSum = CrossSum(crossSum);
                }
            }

            return id.ToString();
        }
    }
}
