using System.Collections;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    /// <summary>
    /// Specifies a container object for <see cref="ComponentDocument"/>.
    /// </summary>
    public class ComponentDocuments : LeegooBuilderContainer<ComponentDocument>
    {
        /// <summary>
        /// Creates a new instance of <see cref="ComponentDocuments"/> object.
        /// </summary>
        public ComponentDocuments()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ComponentDocuments"/> object using the list.
        /// </summary>
        public ComponentDocuments(List<ComponentDocument> list) : base(list)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ComponentDocuments"/> object using the IEnumerable.
        /// </summary>
        public ComponentDocuments(IEnumerable<ComponentDocument> collection) : base(collection)
        {
        }

    }
}
