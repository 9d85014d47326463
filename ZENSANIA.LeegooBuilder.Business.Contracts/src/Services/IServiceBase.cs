using System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Base contract shared by services such as IScriptingService. InternalId tells service
    /// instances apart. ToString is redeclared with "new", so calls made through this interface
    /// bind to this member rather than to object.ToString. A public ToString on the implementing
    /// class satisfies it.
    /// </summary>
    public interface IServiceBase
    {
        /// <summary>
        /// Gets the unique ID of the service.
        /// </summary>
        public Guid InternalId { get;  }

        /// <summary>
        /// Gets the name of the instance.
        /// </summary>
        /// <returns>The name of the instance.</returns>
        public new string ToString();

    }
}
