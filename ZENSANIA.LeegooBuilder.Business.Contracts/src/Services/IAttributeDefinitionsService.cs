using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IAttributeDefinitionsService
    {
        #region methods

        /// <summary>
        /// Retrieves an <see cref="AttributeDefinitions"/> entity by its classification ID, or null if not found.
        /// </summary>
        /// <param name="classificationID">The unique identifier of the classification to search for.</param>
        AttributeDefinitions? GetAttributeDefinitionByClassificationID(Guid classificationID);

        #endregion
    }
}
