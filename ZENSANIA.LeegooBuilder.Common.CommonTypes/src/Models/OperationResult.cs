/*
 * Serializable success-or-failure report with short and detailed messages, a translator term and
 * an optional exception. Three constructors cover a success with messages, an explicit success
 * flag, and a failure built from an exception whose base exception supplies the messages.
 * GetMostInnerException walks the InnerException links to the deepest one.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class OperationResult
    {
        #region Constructor

        /// <summary>
        /// Successful is always true here, whatever messages are given, and ThrowException stays
        /// false.
        /// </summary>
        public OperationResult(string shortMessage = null, string detailedMessage = null, string translatorTerm = null)
        {
            Successful = true;
            ShortMessage = shortMessage;
            DetailedMessage = detailedMessage;
            TranslatorTerm = translatorTerm;
        }
        public OperationResult(Boolean successful, string shortMessage, string detailedMessage = null, string translatorTerm = null, Exception exception = null)
        {
            Successful = successful;
            ShortMessage = shortMessage;
            DetailedMessage = detailedMessage;
            TranslatorTerm = translatorTerm;
            Exception = exception;
        }
        public OperationResult(Exception exception, bool throwException = false)
        {
            Exception = exception;
            ThrowException = throwException;
            Successful = false;
            ShortMessage = exception != null ? exception.GetBaseException().Message : null;
            // With a null exception both parts are null, and string concatenation treats null as
            // empty, so DetailedMessage becomes just "\n".
            DetailedMessage = (exception != null ? exception.GetBaseException().Message : null) + "\n" + ((exception != null ? exception.GetBaseException().StackTrace : null));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Follows InnerException from Exception to the last link. It returns Exception itself when
        /// there is no inner exception, and null when Exception is null.
        /// </summary>
        public Exception GetMostInnerException()
        {
            if (Exception == null) return null;

            var ex = Exception;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex;
        }
        #endregion

        #region Properties

        [DataMember]
        public Boolean Successful { get; set; }
        [DataMember]
        public String ShortMessage { get; set; }
        [DataMember]
        public String DetailedMessage { get; set; }
        [DataMember]
        public String TranslatorTerm { get; set; }
        [DataMember]
        public Exception Exception { get; set; }
        [DataMember]
        public Boolean ThrowException { get; set; }
        #endregion
    }
}
