// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProjectData;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.SystemExceptions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Exceptions;
// using ZENSANIA.Data.CodeGeneration;
// using ZENSANIA.Globalization;
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    /// <summary>
    /// Base class for any exceptions related to <see cref="CompanyItem"/>
    /// </summary>
    public class CompanyException : Exception
    {
        public CompanyException() : base() { }
        public CompanyException(string message) : base(message) { }
    }

    /// <summary>
    /// Raised when a company cannot be deleted because a project uses it.
    /// </summary>
    public class CanNotDeleteBecauseUsedInProject : CompanyException
    {
        public static CanNotDeleteBecauseUsedInProject Create()
        {
            return new CanNotDeleteBecauseUsedInProject();
        }

        public CanNotDeleteBecauseUsedInProject() : base() { }
    }

    /// <summary>
    /// Raised when a company cannot be deleted because a proposal uses it.
    /// </summary>
    public class CanNotDeleteBecauseUsedInProposal : CompanyException
    {
        public static CanNotDeleteBecauseUsedInProposal Create()
        {
            return new CanNotDeleteBecauseUsedInProposal();
        }

        public CanNotDeleteBecauseUsedInProposal() : base() { }
    }


    /// <summary>
    /// Raised when a company cannot be deleted because one of its contact persons is used as an LB
    /// user account.
    /// </summary>
    public class CanNotDeleteBecauseContactPersonAsLBUser : CompanyException
    {
        public static CanNotDeleteBecauseContactPersonAsLBUser Create()
        {
            return new CanNotDeleteBecauseContactPersonAsLBUser();
        }

        public CanNotDeleteBecauseContactPersonAsLBUser() : base() { }
    }

    /// <summary>
    /// This exception is thrown when an ContactPersonItem is deleted, but it's used in any proposal.
    /// </summary>
    public class CanNotDeletePersonBecauseUsedInProposal : CompanyException
    {
        public static CanNotDeletePersonBecauseUsedInProposal Create()
        {
            return new CanNotDeletePersonBecauseUsedInProposal();
        }

        public CanNotDeletePersonBecauseUsedInProposal() : base() { }
    }

}
