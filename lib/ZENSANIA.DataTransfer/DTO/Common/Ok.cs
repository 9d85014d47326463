using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>A successful result.</summary>
    [DataContract]
    public class Ok : Result
    {
        public Ok()
        {
            Successful = true;
        }

        public Ok(string shortMessage) : this()
        {
            ShortMessage = shortMessage;
        }

        /// <summary>A successful result carrying a value of any type.</summary>
        public Ok(object value) : this()
        {
            Value = value;
        }

        [IgnoreDataMember]
        public object Value { get; set; }
    }

    /// <summary>A successful result holding a value.</summary>
    [DataContract]
    public class Ok<T> : Result<T>
    {
        public Ok()
        {
            Successful = true;
        }

        public Ok(T value) : this()
        {
            Value = value;
        }
    }
}
