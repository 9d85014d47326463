/*
 * Defines a base exception with an optional message and a message-less subclass that is created
 * through a static factory.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class SystemViewSchemaException : Exception
    {
        public SystemViewSchemaException()
        {
        }

        public SystemViewSchemaException(string message)
            : base(message)
        {
        }
    }

    public class CanNotDeleteBecauseUsedByLBUser : SystemViewSchemaException
    {
        /// <summary>
        /// Returns a new instance that carries the default exception message.
        /// </summary>
        public static CanNotDeleteBecauseUsedByLBUser Create()
        {
            return new CanNotDeleteBecauseUsedByLBUser();
        }
    }
}
