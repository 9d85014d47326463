using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    /// <summary>
    /// Repository for element classes and their attribute definitions, including copy, delete and
    /// in-use queries.
    /// </summary>
    public interface IElementClassesRepository : IBaseRepository
    {
        /// <param name="extendedLoading">here will also be loaded:
        /// the Attribute Definitions is dependant from the class and it's counter and belonging attribute definitions count
        /// this method will:
        /// 1. Load the Attribute Definitions which are defined globaly or for the specific classificationsID
        /// 2. Clear the list of classification s
        /// 3. Load each class last level number and push it to classes list:
        ///     Adds up the class last level number and class last level number inherited
        ///     Count the Attribute Definitions whin filter= ELCLASSES_COUNTERS
        /// NOTE: if laoding an ELEMENT Object extendedLoading=true sould be used. For Loading an ELEMENTCLASS 
        /// lasend leveles and attribute counts of the classificationID Parameter are not needed. 
        /// </param>
        ElementClasses LoadElementClasses(bool extendedLoading = false);

        /// <summary>
        /// Saves the classes together with the attribute definitions in one call.
        /// </summary>
        CoreErrorInfo Save(ElementClasses classItems, IList<REA.AttributeDefinitionItem> attrItems);

        /// <summary>
        /// A null language is allowed because the parameter is optional.
        /// </summary>
        IList<AttrDefWhereLocalAttributeExists> GetAttrDefWhereLocalAttributeExists(Guid internalClassificationID, string language = null);
        
        /// <summary>
        /// The settings object controls how the delete by key is carried out.
        /// </summary>
        CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, DeleteByPrimaryKeySettings settings);
        ElementClassItem NewElementClassItem();

        /// <summary>
        /// Takes any enumerable of items, unlike the list-based saves of the other repositories.
        /// </summary>
        CoreErrorInfo Save(IEnumerable<ElementClassItem> items);

        /// <summary>
        /// Lists the places where the class is in use; language is optional and defaults to null.
        /// </summary>
        IList<ElementClassItemInUse> GetElementClassesInUse(Guid internalClassificationID, string language = null);

        /// <summary>
        /// Kopiert einen Objektklassenbaum der von copyFromClassificationID angegeben wurde
        /// </summary>
        /// <param name="copyFromClassificationID">Alias</param>
        /// <param name="description">Der Name auf den die neue ID kommen soll</param>
        ElementClassItemResponse Copy(Guid copyFromClassificationID, string description, string language);

		/// <summary>
		/// Looks up a single class by its Guid key.
		/// </summary>
		ElementClassItem LoadByPrimaryKey(Guid primaryKey);
		ElementClassItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementClassItem elementClassItem);
		CoreErrorInfo Save(ElementClasses elementClasses);
	}
}
