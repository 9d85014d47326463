namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public partial class SysCodes
    {
        /// <summary>
        /// Data group of the freight schema types.
        /// </summary>
        public const string FreightSchemaType = "FREIGHTSCHEMATYPE";
    }
}
