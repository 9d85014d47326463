using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses
{
    /// <summary>
    /// value holder for the custom values
    /// </summary>
    /// <typeparam name="TOwner"></typeparam>
    public class CustomValue<TOwner>
        where TOwner : ISupportsCustomValues
    {
        private TOwner _owner;

        /// <summary>
        /// Each read looks up the dictionary through the stored owner at call time.
        /// </summary>
        public CustomValue(TOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// gets the value
        /// </summary>
        /// <param name="key"></param>
        public string this[string key]
        {
            get
            {
                // A null dictionary, a missing key and a null entry all yield null.
                if (!(_owner.CustomDefinitionsPropertyNameAndValueDictionary?.TryGetValue(
                          key,
                          out SerializableObject value)??false))
                {
                    return null;
                }

                return value?.StringValue;
            }
        }

        /// <summary>
        /// returns the <see cref="SerializableObject"/> by its key for further processing
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        
        public SerializableObject GetSerializableObject(string key)
        {
            if (!(_owner.CustomDefinitionsPropertyNameAndValueDictionary?.TryGetValue(
                    key,
                    out SerializableObject value) ?? false))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// returns an object value buy tries to return a object value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetObjectValue(string key)
        {
            var serializableObject = GetSerializableObject(key);
            // Text is parsed with the current culture, and malformed text throws FormatException.
            // Null text gives 0 or false for numbers and booleans. A null or unlisted TypeCode
            // falls through below.
            switch (serializableObject?.TypeCode)
            {
                case (TypeCode.String):
                    return serializableObject.StringValue;

                case (TypeCode.Int32):
               
                    return Convert.ToInt32(serializableObject.StringValue);

                case (TypeCode.Int64):

                    return Convert.ToInt64(serializableObject.StringValue);

                case (TypeCode.Double):

                    return Convert.ToDouble(serializableObject.StringValue);

                case (TypeCode.Decimal):

                    return Convert.ToDecimal(serializableObject.StringValue);

                case (TypeCode.DateTime):
                    // Only the characters before the first space are parsed, so any time part is
                    // dropped.
                    var  dateAndTimeString = new string(
                        serializableObject.StringValue.TakeWhile(c => !c.Equals(' ')).ToArray());
                    return Convert.ToDateTime(dateAndTimeString);

                case (TypeCode.Boolean):

                    return Convert.ToBoolean(serializableObject.StringValue);

            }

            if (serializableObject == null)
            {
                return null;
            }

            return $"unsupported type '{serializableObject?.GetType()}'";

        }

        /// <summary>
        /// a strong typed value from , ChangeType is used - make sure thath the type can be converted..
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T GetTypedValue<T>(string key)
        {
            // Convert.ChangeType throws InvalidCastException or FormatException when the value
            // cannot be turned into T.
            return (T)Convert.ChangeType(GetObjectValue(key), typeof(T));
        }


    }
}
