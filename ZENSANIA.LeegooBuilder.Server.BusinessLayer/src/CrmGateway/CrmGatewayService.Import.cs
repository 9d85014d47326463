using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService
    {
        /// <summary>
        /// Persons and companies the import set on the project or proposal: the object holding them and its id field.
        /// </summary>
        private readonly List<(object Owner, PropertyInfo IdProperty, object Item)> _importedAddressReferences = new();

        /// <summary>
        /// Persons and companies the import created, saved when their ids are cached.
        /// </summary>
        private readonly HashSet<object> _createdAddressItems = new();

        private static class LogService
        {
            public static void LogDebug(string source, string message)
            {
                CrmGatewayLogger.SingletonInstance.Write(CrmGatewayLogEvent.Information, null, message, source);
            }
        }

        /// <summary>
        /// The given person, else the person the CRM value names: by id, by person number or by external id (the CRM's
        /// own value, converted back); else a new person with that external id.
        /// </summary>
        private PersonItem CreateAndOrFindPerson(PersonItem person, string value, ICrmDataValueConverter valueTranslationMapping)
        {
            if (person != null || string.IsNullOrEmpty(value))
                return person;
            if (Guid.TryParse(value, out var internalPersonId) && (person = _companiesAndPersonsService.GetPersonByPrimaryKey(internalPersonId)) != null)
                return person;

            var externalId = valueTranslationMapping?.ConvertBack(value) ?? value;
            using (var dbContext = _dbFactory.Create())
            {
                var foundId = dbContext.PersonItem.Where(item => item.PersonID == value || item.ExternalID == externalId)
                    .Select(item => (Guid?)item.InternalPersonID).FirstOrDefault();
                if (foundId != null)
                    return _companiesAndPersonsService.GetPersonByPrimaryKey(foundId.Value);
            }

            person = _companiesAndPersonsService.NewPerson(Guid.Empty);
            person.InternalCompanyID = null;
            if (person.InternalPersonID == Guid.Empty)
                person.InternalPersonID = Guid.NewGuid();
            person.ExternalId = externalId;
            person.Name = externalId;
            _createdAddressItems.Add(person);
            return person;
        }

        /// <summary>
        /// As <see cref="CreateAndOrFindPerson"/>, for companies (by id, company number or external id).
        /// </summary>
        private CompanyItem CreateAndOrFindCompany(CompanyItem company, string value, ICrmDataValueConverter valueTranslationMapping)
        {
            if (company != null || string.IsNullOrEmpty(value))
                return company;
            if (Guid.TryParse(value, out var internalCompanyId) && (company = _companiesAndPersonsService.GetCompanyByPrimaryKey(internalCompanyId)) != null)
                return company;

            var externalId = valueTranslationMapping?.ConvertBack(value) ?? value;
            using (var dbContext = _dbFactory.Create())
            {
                var foundId = dbContext.CompanyItem.Where(item => item.CompanyID == value || item.ExternalID == externalId)
                    .Select(item => (Guid?)item.InternalCompanyID).FirstOrDefault();
                if (foundId != null)
                    return _companiesAndPersonsService.GetCompanyByPrimaryKey(foundId.Value);
            }

            company = _companiesAndPersonsService.NewCompany();
            if (company.InternalCompanyID == Guid.Empty)
                company.InternalCompanyID = Guid.NewGuid();
            company.ExternalId = externalId;
            company.Name1 = externalId;
            _createdAddressItems.Add(company);
            return company;
        }

        /// <summary>
        /// Sets the person or company (null clears it) on the property the assignment's internal path names below the
        /// project or proposal ("LeegooBuilderDataModel.Proposal.Person1"), and its id on the id field beside it ("Person1ID").
        /// </summary>
        private void SetProposalProjectProperty(object target, CrmGatewayAssignedDataItem assignment, object item)
        {
            var path = assignment.InternalItemFullyQualifiedPropertyName?.Split('.') ?? Array.Empty<string>();
            if (target == null || path.Length < 3)
                return;

            var owner = target;
            foreach (var name in path.Skip(2).Take(path.Length - 3))
            {
                owner = owner?.GetType().GetProperty(name)?.GetValue(owner);
            }
            var property = owner?.GetType().GetProperty(path.Last());
            if (property == null || !property.CanWrite || (item != null && !property.PropertyType.IsInstanceOfType(item)))
                return;

            property.SetValue(owner, item);
            var idProperty = owner.GetType().GetProperty(path.Last() + "ID");
            if (idProperty?.PropertyType != typeof(Guid?))
                idProperty = null;
            idProperty?.SetValue(owner, item switch
            {
                PersonItem person => person.InternalPersonID,
                CompanyItem company => company.InternalCompanyID,
                _ => (Guid?)null
            });
            if (item != null)
                _importedAddressReferences.Add((owner, idProperty, item));
        }

        private bool IsProjectsDocumentation(Project project, CrmGatewayAssignedDataItem assignment)
        {
            return project != null && assignment.InternalItemFullyQualifiedPropertyName?.StartsWith("LeegooBuilderDataModel.Project.", StringComparison.InvariantCultureIgnoreCase) == true;
        }

        private bool IsProposalsDocumentation(Proposal proposal, CrmGatewayAssignedDataItem assignment)
        {
            return proposal != null && assignment.InternalItemFullyQualifiedPropertyName?.StartsWith("LeegooBuilderDataModel.Proposal.", StringComparison.InvariantCultureIgnoreCase) == true;
        }

        /// <summary>
        /// Saves the company when the import created it, then writes its id into the id fields of the project and
        /// proposal objects the import set it on.
        /// </summary>
        private void CacheCompanyProjectAndProposalIds(CompanyItem company)
        {
            if (_createdAddressItems.Remove(company))
                _companiesAndPersonsService.SaveCompany(company);
            CacheIds(company, company.InternalCompanyID);
        }

        /// <summary>
        /// As <see cref="CacheCompanyProjectAndProposalIds"/>, for persons.
        /// </summary>
        private void CachePersonProjectAndProposalIds(PersonItem person)
        {
            if (_createdAddressItems.Remove(person))
                _companiesAndPersonsService.SavePerson(person);
            CacheIds(person, person.InternalPersonID);
        }

        private void CacheIds(object item, Guid id)
        {
            foreach (var reference in _importedAddressReferences.Where(reference => ReferenceEquals(reference.Item, item)))
            {
                reference.IdProperty?.SetValue(reference.Owner, (Guid?)id);
            }
            _importedAddressReferences.RemoveAll(reference => ReferenceEquals(reference.Item, item));
        }
    }
}
