namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using global::System.Collections.Generic;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    /// <summary>
    /// This class represents a collection of SysSettingItem items.
    /// </summary>
    public class SysSettings : LeegooBuilderContainer<SysSettingItem>
    {
        /// <summary>
        /// This is an empty constructor.
        /// </summary>
        public SysSettings()
            : base()
        {
        }

        /// <summary>
        /// This constructor creates a new instance of SysSettings and copies the items from list parameter to the new container.
        /// </summary>
        public SysSettings(List<SysSettingItem> list)
            : base(list)
        {
        }

        /// <summary>
        /// This constructor creates a new instance of SysSettings and copies the items from collection parameter to the new container.
        /// </summary>
        public SysSettings(IEnumerable<SysSettingItem> collection)
            : base(collection)
        {
        }
    }
}
