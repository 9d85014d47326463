using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.AttributeDefinitions
{
    /// <summary>
    /// Exposed to scripts through the IsScriptRelevant attribute, so renaming or removing public
    /// members can break user scripts.
    /// </summary>
    [IsScriptRelevant]
    public class AttributeDefinitionsService : ServiceBase, IAttributeDefinitionsService
    {
        #region fields

        private readonly IServerValidator _serverValidator;
        private readonly ICachingService _cachingService;

        #endregion

        #region ctors

        public AttributeDefinitionsService(IServerValidator serverValidator, IIdentityService identityService, ICachingService cachingService)
            : base(identityService)
        {
            _serverValidator = serverValidator;
            _cachingService = cachingService;
        }

        #endregion

        #region methods

        internal AttributeDefinitionItem NewAttributeDefinitionItem()
        {
            return IdentityService.Repository<IAttributeDefinitionsRepository>().NewAttributeDefinitionItem();
        }

        /// <summary>
        /// Validates every item marked Deleted before anything is written; the first item that
        /// fails stops the whole save and nothing reaches the repository.
        /// </summary>
        internal CoreErrorInfo Save(IList<AttributeDefinitionItem> attrItems)
        {
            CoreTermIdParameterInfo tag;
            // Only deleted items need the delete prerequisite check; new and changed items go
            // straight to the repository.
            foreach (var attrItem in attrItems.Where(x => x.State() == ObjectState.Deleted))
            {
                if (!_serverValidator.ValidatePrerequisitesDeleteAttributeDefinitionItem(attrItem, out tag))
                {
                    // Tag carries the term parameters the validator reported, so the caller can
                    // build a message naming the blocking reference.
                    return new CoreErrorInfo(new DeleteAttributeDefinitionItemException())
                    {
                        Tag = tag
                    };
                }
            }

            // The repository receives the full list, including deleted items, in one call.
            var err = IdentityService.Repository<IAttributeDefinitionsRepository>().Save(attrItems);
            // The cache is cleared only after a successful save, so a failed save leaves cached
            // infos matching the unchanged database.
            if (err == null)
                ClearLocalAttributeInfoCache(attrItems);
            return err;
        }

        /// <summary>
        /// Aktualisiert die in _cachingService gespeicherten BaseLocalAttributeInfos
        /// 
        /// Besonderheiten bei Änderungen
        /// - MAXVALUE, NULLVALUE, Anzahl Nachkommastellen: Caches für die betroffenen Attribute müssen gelöscht werden
        /// - Anzeigename: Der Cache hat ein Dictionary pro Sprache und szenario(letzteres für Configurator-Moebel). Wenn das Attribut mit richtiger ID enhalten ist, wird es im  SynchronizeWithAttributeDefinitions gesetzt.
        /// - Rangewerte: Caches für den Betroffenen localAttributeInfo müssen gelöscht werden
        /// - Kategorien: Da nur Categoryname gespeichert ist, findet/bewirkt eine Attributedefinitions-Änderung nichts in der BaseLocalAttributeInfo, wenn eine werktypisierte Kategoie verändert wird.
        ///   Wenn eine spezifische Categoryänderung auch in Modellkonfigurator-OberflächenInfo gespeichert würde, wäre dann folglich ein ClearAllCaches notwendig
        /// </summary>
        /// <param name="attributeDefinitionItems"></param>
        private void ClearLocalAttributeInfoCache(IEnumerable<AttributeDefinitionItem> attributeDefinitionItems)
        {
            // The cache is keyed by Guid and each value holds several local attribute infos; when
            // nothing has been cached yet there is nothing to invalidate.
            var cache = _cachingService.GlobalData.Get<Dictionary<Guid, BaseLocalAttributeInfos>>("BaseLocalAttributeInfos");
            if (cache == null)
                return;

            foreach (var attributeDefinitionItem in attributeDefinitionItems)
            {
                // Removes every cache entry that holds any of the saved attributes, not only the
                // single matching info, so the whole entry is rebuilt on next use.
                lock (cache)
                {
                    cache.RemoveWhere(item => item.Value.Any(x => x.LocalAttributeId == attributeDefinitionItem.LocalAttributeID));
                }
            }
        }

        /// <summary>
        /// Gibt ein AttributeDefinitions-Objekt für die übergebene ClassificationID zurück.
        /// </summary>
        /// <param name="classificationID"></param>
        /// <returns></returns>
        public DataAccess.Core.AttributeDefinitions.AttributeDefinitions GetAttributeDefinitionByClassificationID(Guid classificationID)
        {
            return IdentityService.Repository<IAttributeDefinitionsRepository>().GetAttributeDefinitionByClassificationID(classificationID);
        }

        /// <summary>
        /// Gibt ein AttributeDefinitions-Objekt für die übergebenen AttributnamenZurück.
        /// </summary>
        /// <param name="attributeDefinitionItemNames">Muss jeweils mit @ beginnen.</param>
        /// <returns></returns>
        public DataAccess.Core.AttributeDefinitions.AttributeDefinitions GetAttributeDefinitionsByAttributeNames(IEnumerable<string> attributeDefinitionItemNames)
        {
            // The null-conditional means a missing repository returns null instead of throwing,
            // unlike the other lookups in this class.
            return IdentityService.Repository<IAttributeDefinitionsRepository>()?.GetAttributeDefinitionsByAttributeNames(attributeDefinitionItemNames);
        }


        internal AttributeRangeValuesDictionary GetLocalAttributeRangeValues(IList<Guid> localAttributeIDs)
        {
            return IdentityService.Repository<IAttributeRangeValuesRepository>().GetLocalAttributeRangeValues(localAttributeIDs);
        }

        internal CoreErrorInfo SaveAttributeRangeValues(IList<AttributeRangeValue> attributeRangeValues)
        {
            return IdentityService.Repository<IAttributeRangeValuesRepository>().Save(attributeRangeValues);
        }

        internal AttributeRangeValue NewAttributeRangeValues()
        {
            return IdentityService.Repository<IAttributeRangeValuesRepository>().NewAttributeRangeValue();
        }

        /// <summary>
        /// The copy is refused before the repository is touched when the target name or
        /// classification fails validation, and the validator message is wrapped in the exception.
        /// </summary>
        internal CoreErrorInfo Copy(Guid copyFromLocalAttributeID, Guid internalClassificationID, string attributeName)
        {
            // Prerequisites checken
            string errorMessage;
            if (!_serverValidator.ValidatePrerequisitesCopyAttributeDefinition(attributeName, internalClassificationID, out errorMessage))
                return new CoreErrorInfo(new CopyAttributeDefinitionItemException(errorMessage));

            // Copy ausführen
            return IdentityService.Repository<IAttributeDefinitionsRepository>().Copy(copyFromLocalAttributeID, internalClassificationID, attributeName);
        }

        #endregion
    }
}
