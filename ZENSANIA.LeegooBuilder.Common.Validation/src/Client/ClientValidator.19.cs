using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;


namespace ZENSANIA.LeegooBuilder.Common.Validation.Client;


public partial class ClientValidator : IClientValidator
{
}
