/*
 * Helpers for IControlFields items: reading the lock flag with a null check, and testing a name
 * against the interface's property names.
 */
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public static class ObjectWithControlFieldsExtensions
    {
        public static bool IsLockUpdate<T>(this T item) where T : IControlFields
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            return item.IsLockUpdate;
        }
        public static bool IsControlField(string name)
        {
            return typeof(IControlFields).GetProperties().Any(x => x.Name == name);
        }
    }
}
