using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Result of ISubstitutionService.TryParse: the outcome, and the type and mapping of the solved property.
    /// </summary>
    public class SubstitutionParseReturnParameters
    {
        public OperationResult OperationResult { get; set; }

        public Type Type { get; set; }

        public Type ParentType { get; set; }

        /// <summary>Name of the database field the property is mapped on.</summary>
        public string FieldName { get; set; }

        /// <summary>Name of the entity property mapped on the database.</summary>
        public string EntityFieldName { get; set; }
    }

    /// <summary>TryParse result with the value converted to T.</summary>
    public class SubstitutionParseReturnParameters<T> : SubstitutionParseReturnParameters
    {
        public T ResultValue { get; set; }
    }
}
