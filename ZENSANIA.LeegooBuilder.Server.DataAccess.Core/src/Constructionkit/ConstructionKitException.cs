/*
 * Defines an exception base for construction-kit operations and three specific types derived from
 * it. None of the specific types sets a message, and each has a static Create that returns a new
 * instance, so callers can catch a specific type or all of them through the base.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    public class ConstructionKitException : Exception
    {
        public ConstructionKitException() : base()
        {
        }
 
        public ConstructionKitException(string message) : base(message)
        {
        }
    }

    public class CanNotDeleteBecauseExistsConfigurator : ConstructionKitException
    {
        /// <summary>
        /// Returns a new instance with the default Exception message, the same as the public
        /// constructor.
        /// </summary>
        public static CanNotDeleteBecauseExistsConfigurator Create()
        {
            return new CanNotDeleteBecauseExistsConfigurator();
        }

        public CanNotDeleteBecauseExistsConfigurator() : base()
        {

        }
    }

    public class CanNotDeleteItemBecauseExistsRuleHeader : ConstructionKitException
    {
        public static CanNotDeleteItemBecauseExistsRuleHeader Create()
        {
            return new CanNotDeleteItemBecauseExistsRuleHeader();
        }

        public CanNotDeleteItemBecauseExistsRuleHeader() : base()
        {

        }
    }

    public class CanNotCopyConstructionKitHeader : ConstructionKitException
    {
        public static CanNotCopyConstructionKitHeader Create()
        {
            return new CanNotCopyConstructionKitHeader();
        }

        public CanNotCopyConstructionKitHeader() : base()
        {

        }
    }
}
