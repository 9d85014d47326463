namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
	/// <summary>
	/// Raised by a proposal whose target currency changed; the handler returns the exchange rate for the new currency.
	/// </summary>
	public delegate void ProposalTargetCurrencyChangedEventHandler(string targetCurrency, out double? newExchangeRate);
}
