using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>A failed result.</summary>
    [DataContract]
    public class Error : Result
    {
        public Error()
        {
            Successful = false;
        }

        public Error(string shortMessage, string detailedMessage = null, string translatorTerm = null)
            : base(false, shortMessage, detailedMessage)
        {
            TranslatorTerm = translatorTerm;
        }

        public Error(Exception exception, bool showMessage = true, string shortMessage = null)
            : base(exception, showMessage)
        {
            if (shortMessage != null) ShortMessage = shortMessage;
        }

        /// <summary>Takes over messages, exception and log of another result; it is failed in any case.</summary>
        public Error(OperationResult other)
            : base(other)
        {
            Successful = false;
        }

        /// <summary>As <see cref="Error(OperationResult)"/>, with its own short message where one is given.</summary>
        public Error(OperationResult other, string shortMessage)
            : this(other)
        {
            if (shortMessage != null) ShortMessage = shortMessage;
        }
    }

    /// <summary>A failed result of an operation that yields a value.</summary>
    [DataContract]
    public class Error<T> : Result<T>
    {
        public Error()
        {
            Successful = false;
        }

        public Error(string shortMessage, string detailedMessage = null, string translatorTerm = null)
        {
            Successful = false;
            ShortMessage = shortMessage;
            DetailedMessage = detailedMessage;
            TranslatorTerm = translatorTerm;
        }

        public Error(Exception exception, bool showMessage = true, string shortMessage = null)
            : base(exception, showMessage)
        {
            if (shortMessage != null) ShortMessage = shortMessage;
        }

        /// <summary>Takes over messages, exception and log of another result; it is failed in any case.</summary>
        public Error(OperationResult other)
            : base(other)
        {
            Successful = false;
        }
    }
}
