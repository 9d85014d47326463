/*
 * Carries a user id, a login language and an optional current proposal id.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;


public class LbWebIdentity
{
    public Guid LbUserId { get; set; }
    public string LoginLanguage { get; set; }
    public Guid? CurrentProposalId { get; set; }
}
