/*
 * Copies an exception's type name, message and stack trace into serializable members, and follows
 * the inner-exception chain recursively, so each level becomes a nested DTO that can travel where
 * the exception itself cannot.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>Serializable copy of an exception.</summary>
    [DataContract]
    public class ExceptionDto
    {
        public ExceptionDto()
        {
        }

        public ExceptionDto(Exception exception)
        {
            // A null exception leaves every member null, so the DTO serializes as empty.
            if (exception == null) return;
            // Only the short type name is kept, without its namespace.
            TypeName = exception.GetType().Name;
            Message = exception.Message;
            StackTrace = exception.StackTrace;
            if (exception.InnerException != null)
                InnerException = new ExceptionDto(exception.InnerException);
        }

        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string StackTrace { get; set; }

        [DataMember]
        public ExceptionDto InnerException { get; set; }

        /// <summary>
        /// Covers this level only; nested inner DTOs are not included in the text.
        /// </summary>
        public override string ToString() => TypeName + ": " + Message + Environment.NewLine + StackTrace;
    }
}
