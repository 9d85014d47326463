using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses.SubstitutionFields;
using SubFields = ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses.SubstitutionFields;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Interface description for the substitution service.
    /// </summary>
    public interface ISubstitutionService
    {
        /// <summary>
        /// Returns the details of supported substitution fields.
        /// </summary>
        /// <param name="requestetObjects">Here the requestet objects could be specified to filter desired substitution fields.</param>
        /// <returns>A collection of substitution fields.</returns>
        SubFields SupportedSubstitutionFields(RequestedObject requestetObjects = RequestedObject.All);

        #region TryParse

        /// <summary>
        /// Try substitute the given fully qualified property name into a strings that contains all needed property names for substitution.
        /// </summary>
        /// <param name="startObjects">
        /// The detected substitutions are to be solved by
		/// using the specified substitution context contained within <see cref="SubstitutionStartObjects"/> object.<br/>
		/// This parameter could not be null, use <see cref="SubstitutionStartObjects.GetSubstitutionEnabledObject()"/> to get enabled object.
        /// </param>
        /// <param name="fullyQualifiedPropertyName">The property name.</param>
        /// <param name="resultValue">Contains the value from given property name.</param>
        /// <param name="language">The language.</param>
        /// <returns>
        /// The <see cref="OperationResult"/>.
        /// </returns>
        [Obsolete("Use TryParse() overload with SubstitutionParseParameters instead")]
        OperationResult TryParse(SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out string resultValue, string language = null, bool doNotSubstituteSysCode = false);

        /// <summary>
        /// Try substitute the given fully qualified property name into a strings that contains all needed property names for substitution.
        /// </summary>
        /// <param name="startObjects">
        /// The detected substitutions are to be solved by
        /// using the specified substitution context contained within <see cref="SubstitutionStartObjects"/> object.<br/>
        /// This parameter could not be null, use <see cref="SubstitutionStartObjects.GetSubstitutionEnabledObject()"/> to get enabled object.
        /// </param>
        /// <param name="fullyQualifiedPropertyName">The property name.</param>
        /// <param name="resultValue">
        /// Contains the value from given property name.
        /// </param>
        /// <param name="type">
        /// Contains the value of entity type where resulting property locates in. Could be null.
        /// </param>
        /// <param name="parentType">
        /// Contains the value of the entity type a resulting property extends with.
        /// It's null if resulting property does not extends any filed.
        /// </param>
        /// <param name="fieldName">
        /// Contains the value of the field (property name) or empty string if field could not be determined.
        /// This could happen if field is a function, we have a chain of resulting substitution from parent objects.
        /// </param>
        /// <param name="entityFieldName">
        /// Contains the value of database entity field name or empty string if it could not be determined.
        /// This could happen if substituted value is a field alias.
        /// </param>
        /// <param name="language">The language.</param>
        /// <returns>
        /// The <see cref="OperationResult"/>.
        /// </returns>
        [Obsolete("Use TryParse() overload with SubstitutionParseParameters instead")]
        OperationResult TryParse(SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out string resultValue, out Type type, out Type parentType, out string fieldName, out string entityFieldName, string language = null, bool doNotSubstituteSysCode = false);

        /// <summary>
        /// Try substitute the given fully qualified property name into a strings that contains all needed property names for substitution.
        /// Arguments for fully qualified property name are described using angle brackets '&lt;' and '&gt;' as pointer.<br/>e.g.:<br/>
        /// baseUnit.children&lt;Caption=Sample&gt;.Length
        /// </summary>
        /// <param name="startObjects">
        /// The detected substitutions are to be solved by
		/// using the specified substitution context contained within <see cref="SubstitutionStartObjects"/> object.<br/>
		/// This parameter could not be null, use <see cref="SubstitutionStartObjects.GetSubstitutionEnabledObject()"/> to get enabled object.
        /// </param>
        /// <param name="fullyQualifiedPropertyName">The property name.</param>
        /// <param name="resultValue">Contains the value from given property name.</param>
        /// <param name="language">The language.</param>
        /// <returns>
        /// The <see cref="OperationResult"/>.
        /// </returns>
        [Obsolete("Use TryParse() overload with SubstitutionParseParameters instead")]
        OperationResult TryParse<T>(SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName, out T resultValue, string language = null, bool doNotSubstituteSysCode = false);

        /// <summary>
        /// Try substitute the given fully qualified property name into a strings that contains all needed property names for substitution.
        /// </summary>
        /// <param name="inputParameters">Object with all parameters for calling TryParse</param>
        /// <returns>The object <see cref="SubstitutionParseReturnParameters"/> containting all return values for TryParse.</returns>
        SubstitutionParseReturnParameters TryParse(SubstitutionParseParameters inputParameters);


        /// <summary>
        /// Try substitute the given fully qualified property name into a strings that contains all needed property names for substitution.
        /// </summary>
        /// <param name="inputParameters">Object with all parameters for calling TryParse</param>
        /// <returns>The object <see cref="SubstitutionParseReturnParameters"/> containting all return values for TryParse.</returns>
        SubstitutionParseReturnParameters<T> TryParse<T>(SubstitutionParseParameters inputParameters);
        #endregion
        #region return hierarchyobjects
        /// <summary>
        /// Returns all hierarchy parentobjects and childobjects (recursive) of a given configuration item.
        /// </summary>
        /// <returns>List Of ObjectHierarchyItems.</returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Proposal proposal, Guid? configurationItemId);

        /// <summary>
        /// Returns all hierarchy parentobjects and childobjects (recursive) of a given configuration item.
        /// </summary>
        /// <returns>List Of ObjectHierarchyItems.</returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Guid? proposalId, Guid? configurationItemId);

        /// <summary>
        /// Returns all Component objects.
        /// </summary>
        /// <returns>List Of ObjectHierarchyItems.</returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy();

        /// <summary>
        /// Retrieves an object hierarchy tree, the Config.Configuration anc there children.
        /// The tree list may have no more than 50 objects. If the count exceeds
        /// an error is returned.
        /// </summary>
        /// <param name="proposal">Proposal to check.</param>
        /// <param name="configurationItemId">The name of the default object.</param>
        /// <param name="hierarchy">
        /// The TreeStructure output parameter.
        /// </param>
        /// <returns>Returns the result of the operation, false on error.</returns>
        OperationResult GetObjectHierarchy(Proposal proposal, Guid? configurationItemId, out TreeStructure<ObjectHierarchyItem> hierarchy);

        /// <summary>
        /// Batch function that takes in a list of fully qualified properties,
        /// and returns their substituted value. Designed primarily for report
        /// engine.
        /// </summary>
        Result<SubstituteBatchResultParameters> SubstituteBatch(SubstituteBatchParameters parameters);

        #endregion
    }
}
