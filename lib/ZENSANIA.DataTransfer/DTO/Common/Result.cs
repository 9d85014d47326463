using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>Result of an operation, with the log it wrote. See <see cref="Ok"/> and <see cref="Error"/>.</summary>
    [DataContract]
    public class Result : OperationResult
    {
        public Result()
        {
        }

        public Result(bool successful, string shortMessage, string detailedMessage = null)
            : base(successful, shortMessage, detailedMessage)
        {
        }

        public Result(Exception exception, bool showMessage = true)
            : base(exception, showMessage)
        {
        }

        public Result(OperationResult other)
            : base(other)
        {
            if (other is Result result)
                LogEntries.AddRange(result.LogEntries);
        }

        [DataMember]
        public List<LogEntry> LogEntries { get; set; } = new List<LogEntry>();

        /// <summary>Throws the result's exception when it is not successful.</summary>
        public void ThrowIfNotSuccessful()
        {
            if (!Successful)
                throw GetException();
        }

        public static Result<T> Ok<T>(T value) => new Ok<T>(value);

        public static Error Err(Exception exception) => new Error(exception);

        /// <summary>An exception becomes a failed result (an <see cref="Error"/>).</summary>
        public static implicit operator Result(Exception exception) => exception == null ? null : new Error(exception);
    }

    /// <summary>Result of an operation that yields a value.</summary>
    [DataContract]
    public class Result<T> : Result
    {
        public Result()
        {
        }

        /// <summary>A successful result holding the value.</summary>
        public Result(T value)
        {
            Value = value;
        }

        public Result(bool successful, T value = default, params Result[] innerResults)
        {
            Successful = successful;
            Value = value;
            if (innerResults != null)
                InnerResults.AddRange(innerResults);
        }

        public Result(Exception exception, bool showMessage = true)
            : base(exception, showMessage)
        {
        }

        /// <summary>Copies success, messages and log of another result; the value stays default unless it is one.</summary>
        public Result(OperationResult other)
            : base(other)
        {
            if (other is Result<T> typed)
                Value = typed.Value;
        }

        [DataMember]
        public T Value { get; set; }

        [IgnoreDataMember]
        public List<Result> InnerResults { get; } = new List<Result>();

        public static Result<T> Success(T value) => new Ok<T>(value);

        /// <summary>Splits the result into its error (null when successful) and its value.</summary>
        public void Deconstruct(out Error error, out T value)
        {
            error = Successful ? null : new Error(this);
            value = Value;
        }

        /// <summary>The same outcome as a result of another value type; the value is kept when it fits.</summary>
        public Result<TOther> Map<TOther>()
        {
            var mapped = new Result<TOther>(this);
            if (Value is TOther value)
                mapped.Value = value;
            return mapped;
        }

        /// <summary>Same as <see cref="Map{TOther}"/>.</summary>
        public Result<TOther> Match<TOther>() => Map<TOther>();

        /// <summary>A value stands for a successful result holding it.</summary>
        public static implicit operator Result<T>(T value) => new Ok<T>(value);

        /// <summary>An exception stands for a failed result.</summary>
        public static implicit operator Result<T>(Exception exception) => exception == null ? null : new Error<T>(exception);

        public static implicit operator Result<T>(Error error) => error == null ? null : new Error<T>(error);

        public static implicit operator Result<T>(Ok ok)
        {
            if (ok == null) return null;
            var result = new Ok<T>(ok.Value is T value ? value : default);
            result.ShortMessage = ok.ShortMessage;
            result.DetailedMessage = ok.DetailedMessage;
            result.LogEntries.AddRange(ok.LogEntries);
            return result;
        }
    }
}
