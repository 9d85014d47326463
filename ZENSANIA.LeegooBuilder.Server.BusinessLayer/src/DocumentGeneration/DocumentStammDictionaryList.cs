using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// Extension methods for loading the dictionary entries of an element.
    /// </summary>
    public static class DocumentStammDictionaryList
    {

        /// <summary>
        /// Loads the element dictionary entries into the given <see cref="Element"/>.
        /// </summary>
        /// <param name="element">the <see cref="Element"/> the dictionary entries loaded to.</param>
        /// <param name="identityService">the service that provides the dictionary repository.</param>
        public static void LoadElementDictionaryEntries(this Element element, IIdentityService identityService)
        {
            // The repository loads the entries directly into the element, so the same instance is
            // changed instead of returning a new one.
            identityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryToElement(element);
        }

    }
}
