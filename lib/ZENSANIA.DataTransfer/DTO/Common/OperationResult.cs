using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>
    /// Outcome of an operation: success flag, a short and a detailed message, and the exception if one occurred.
    /// </summary>
    [DataContract]
    public class OperationResult
    {
        public OperationResult()
        {
            Successful = true;
        }

        /// <summary>A failed result with the given message.</summary>
        public OperationResult(string shortMessage)
        {
            Successful = false;
            ShortMessage = shortMessage;
        }

        public OperationResult(bool successful, string shortMessage, string detailedMessage = null, string translatorTerm = null, Exception exception = null)
        {
            Successful = successful;
            ShortMessage = shortMessage;
            DetailedMessage = detailedMessage;
            TranslatorTerm = translatorTerm;
            Exception = exception;
        }

        public OperationResult(bool successful, string shortMessage, Exception exception)
            : this(successful, shortMessage, exception?.ToString(), null, exception)
        {
        }

        /// <summary>A failed result built from an exception; its base exception gives the messages.</summary>
        public OperationResult(Exception exception, bool showMessage = true, string shortMessage = null)
        {
            Successful = false;
            Exception = exception;
            ShowMessage = showMessage;
            var baseException = exception?.GetBaseException();
            ShortMessage = shortMessage ?? baseException?.Message;
            DetailedMessage = baseException?.ToString();
            if (exception != null)
                ExceptionDto = new ExceptionDto(exception);
        }

        /// <summary>Copies the state of another result.</summary>
        public OperationResult(OperationResult other)
        {
            if (other == null)
            {
                Successful = false;
                return;
            }
            Successful = other.Successful;
            ShortMessage = other.ShortMessage;
            DetailedMessage = other.DetailedMessage;
            TranslatorTerm = other.TranslatorTerm;
            Exception = other.Exception;
            ExceptionDto = other.ExceptionDto;
            ShowMessage = other.ShowMessage;
            Element = other.Element;
        }

        [DataMember]
        public bool Successful { get; set; }

        [DataMember]
        public string ShortMessage { get; set; }

        [DataMember]
        public string DetailedMessage { get; set; }

        [DataMember]
        public string TranslatorTerm { get; set; }

        [DataMember]
        public bool ShowMessage { get; set; } = true;

        [DataMember]
        public ExceptionDto ExceptionDto { get; set; }

        [IgnoreDataMember]
        public Exception Exception { get; set; }

        /// <summary>The object the operation worked on.</summary>
        [IgnoreDataMember]
        public object Element { get; set; }

        /// <summary>Same as <see cref="ShortMessage"/>.</summary>
        [IgnoreDataMember]
        public string Message
        {
            get => ShortMessage;
            set => ShortMessage = value;
        }

        /// <summary>Same as <see cref="ShortMessage"/>: the text shown to the user.</summary>
        [IgnoreDataMember]
        public string UserMessage
        {
            get => ShortMessage;
            set => ShortMessage = value;
        }

        /// <summary>The innermost exception of <see cref="Exception"/> as a DTO; null when the exception did not travel with the result.</summary>
        public ExceptionDto GetMostInnerException()
        {
            if (Exception == null) return null;
            var ex = Exception;
            while (ex.InnerException != null) ex = ex.InnerException;
            return new ExceptionDto(ex);
        }

        /// <summary>
        /// The exception of a failed result: the original one if known, else one made from the messages.
        /// Null when the result is successful.
        /// </summary>
        public Exception GetException()
        {
            if (Exception != null) return Exception;
            if (Successful) return null;
            var message = ShortMessage;
            if (!string.IsNullOrEmpty(DetailedMessage))
                message = string.IsNullOrEmpty(message) ? DetailedMessage : message + Environment.NewLine + DetailedMessage;
            if (string.IsNullOrEmpty(message))
                message = ExceptionDto?.Message ?? "Operation failed";
            return new Exception(message);
        }

        public override string ToString()
        {
            var text = ShortMessage ?? string.Empty;
            if (!string.IsNullOrEmpty(DetailedMessage))
                text = text.Length == 0 ? DetailedMessage : text + Environment.NewLine + DetailedMessage;
            return text;
        }
    }
}
