namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class is used to define claims that are supported by the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource" />.
/// </summary>
/// <seealso cref="LeegooBuilderClaim" />
public class LeegooBuilderCustomClaim : LeegooBuilderClaim
{ }
