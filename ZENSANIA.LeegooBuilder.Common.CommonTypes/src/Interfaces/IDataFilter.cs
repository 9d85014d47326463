namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    /// <summary>Base data filter for a page</summary>
    public interface IDataFilter
    {
        #region Properties

        /// <summary>Translator used by the filter</summary>
        ITranslator Translator { get; }

        /// <summary>Query of the filter</summary>
        FilterQuery FilterQuery { get; }

        #endregion
    }
}
