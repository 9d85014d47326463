/*
 * Declares the WCF contract for a template inventory. It fetches template bytes, either plain or
 * compressed, and imports files, deletes them or renames their description. It builds archives
 * from files sent one at a time and extracts them again. It sorts templates into categories and
 * manages template sets with their translated remarks. Failures come back either through out error
 * strings or through a CoreErrorInfo.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using System.Collections.Generic;
using System.ServiceModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    [ServiceContract]
    public interface ITemplateService
    {
        [OperationContract]
        byte[] GetTemplate(Guid templateId);

        [OperationContract]
        byte[] GetCompressedTemplate(Guid templateId);

        [OperationContract]
        List<TemplateInfo> GetTemplateInfos();

        /// <summary>
        /// category is nullable, so a template can be imported without a category. errorMessage
        /// returns in the same reply as the new id.
        /// </summary>
        [OperationContract]
        Guid ImportTemplateToInventory(string filename, byte[] fileData, Guid? category, out string errorMessage);

        [OperationContract]
        void AppendTemplateToArchive(string fileName, byte[] fileData);

        /// <summary>
        /// This call takes no input, so its id and file name can come only from state the service
        /// holds, such as files sent earlier through AppendTemplateToArchive.
        /// </summary>
        [OperationContract]
        Guid CloseTemplateArchive(out string fileName, out string errorMessage);

        [OperationContract]
        FileDetailList ExtractArchive(Guid templateId);

        [OperationContract]
        bool DeleteTemplateFromInventory(Guid templateId, out string errorMessage);

        [OperationContract]
        bool SetTemplateDescription(Guid templateId, string newDescription, out string errorMessage);

        [OperationContract]
        List<Guid> GetTemplateIdsWithHashCode(string hashCode);

        /// <summary>
        /// A null categoryId is allowed by the signature.
        /// </summary>
        [OperationContract]
        void SetTemplateCategory(Guid templateId, Guid? categoryId);

        [OperationContract]
        List<TemplateInfo> GetTemplatesByCategory(Guid categoryId);

        /// <summary>
        /// WCF needs every operation name in a contract to be unique. This list overload of
        /// SetTemplateCategory is therefore exposed as SetTemplateCategoryForList.
        /// </summary>
        [OperationContract(Name = "SetTemplateCategoryForList")]
        void SetTemplateCategory(List<Guid> templateIds, Guid? categoryId);

        [OperationContract]
        List<TemplateSet> LoadTemplateSets(string language);

        [OperationContract]
        bool SaveTemplateSet(TemplateSet set, string language);

        [OperationContract]
        List<Template> LoadAllTemplates(string language);

        [OperationContract]
        List<TemplateInfo> LoadTemplateInfos(Guid setId);

        [OperationContract]
        CoreErrorInfo DeleteTemplateSet(Guid setId);

        [OperationContract]
        List<SetDescriptionHelperClass> LoadAllRemarksForSet(Guid setId);

        /// <summary>
        /// Takes the same list type that LoadAllRemarksForSet returns, plus the set id, so remarks
        /// read for a set can be edited and saved back.
        /// </summary>
        [OperationContract]
        CoreErrorInfo SaveRemarkTranslations(List<SetDescriptionHelperClass> remarks, Guid SetId);
    }
}
