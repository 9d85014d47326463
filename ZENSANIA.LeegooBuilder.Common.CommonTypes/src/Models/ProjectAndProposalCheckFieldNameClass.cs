/*
 * Classifies field names against fixed name lists for project and proposal records.
 * CheckProjectFieldName and CheckProposalFieldName test the whole name, mostly by exact ordinal
 * comparison. CheckFieldOfSubInstance looks only at the segment before the first dot to see
 * whether it names a related object such as a company or person. The methods keep no state and do
 * not call each other.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public static class ProjectAndProposalCheckFieldNameClass
    {
        /// <summary>
        /// Returns true when fieldName is one of the listed project fields. fieldName must not be
        /// null, because the first Equals is an instance call on it and throws
        /// NullReferenceException. Matching is case-sensitive, so "description" does not match
        /// "Description".
        /// </summary>
        public static bool CheckProjectFieldName(string fieldName)
        {
            // Most names must match exactly. The FullName entries use StartsWith, so any name that
            // begins with, for example, "Owner.FullName" is accepted whatever follows.
            // StartsWith(string) compares using the current culture, while Equals is ordinal.
            return fieldName.Equals("BusinessField")
            || fieldName.Equals("Company1.Name1")
            || fieldName.Equals("Company1ID")
            || fieldName.Equals("Company2.Name1")
            || fieldName.Equals("Company2ID")
            || fieldName.Equals("Description")
            || fieldName.Equals("Creator")
            || fieldName.Equals("CreatorName")
            || fieldName.Equals("CreateDate")
            || fieldName.StartsWith("Creator.FullName")
            || fieldName.Equals("Creator.LoginName")
            || fieldName.Equals("Modifier")
            || fieldName.Equals("ModifyDate")
            || fieldName.Equals("Modifiername")
            || fieldName.StartsWith("Modifier.FullName")
            || fieldName.Equals("Modifier.LoginName")
            || fieldName.Equals("Description2")
            || fieldName.Equals("InstallationCountry")
            || fieldName.Equals("IsCustomerDefault")
            || fieldName.Equals("IsInvalide")
            || fieldName.Equals("Note")
            || fieldName.Equals("OwnerID")
            || fieldName.Equals("Owner")
            || fieldName.Equals("Owner.LoginName")
            || fieldName.StartsWith("Owner.FullName")
            || fieldName.Equals("ParentID")
            || fieldName.Equals("ProjectCode")
            || fieldName.Equals("ProjectDate")
            || fieldName.Equals("ProjectID")
            || fieldName.Equals("ProjectType")
            || fieldName.Equals("SFNoProposal")
            || fieldName.Equals("SFNoReport")
            || fieldName.Equals("SFPhase")
            || fieldName.Equals("SFPriority")
            || fieldName.Equals("SFProjectExit")
            || fieldName.Equals("SFProjectWon")
            || fieldName.Equals("IsFavorite")
            || fieldName.Equals("FileData")
            || fieldName.Equals("DocumentData");
        }

        /// <summary>
        /// Uses the same scheme for proposal fields, with the same null and case rules. Several
        /// names, such as ProjectID, Company1.Name1, InstallationCountry, FileData and
        /// DocumentData, appear in both lists, so both checks return true for them.
        /// </summary>
        public static bool CheckProposalFieldName(string fieldName)
        {
            // Every FullName entry matches by prefix. The LoginName entries, where listed, match
            // exactly.
            return fieldName.Equals("ProposalID")
            || fieldName.Equals("ProjectID")
            || fieldName.Equals("ProposalType")
            || fieldName.Equals("ProposalIDOrigin")
            || fieldName.Equals("OrderVolumePercent")
            || fieldName.Equals("OrderVolume")
            || fieldName.Equals("OrderProbability")
            || fieldName.Equals("OrderVolumeCurrency")
            || fieldName.Equals("OrderDateForecast")
            || fieldName.Equals("StatusFixed")
            || fieldName.Equals("StatusBA")
            || fieldName.Equals("StatusGK")
            || fieldName.Equals("StatusLK")
            || fieldName.Equals("Role3")
            || fieldName.Equals("Role4")
            || fieldName.Equals("CustomerDeliveryDate")
            || fieldName.Equals("ProposalBoolString")
            || fieldName.Equals("Validity")
            || fieldName.StartsWith("Owner1.FullName")
            || fieldName.StartsWith("Owner2.FullName")
            || fieldName.StartsWith("Owner3.FullName")
            || fieldName.Equals("BasicIncoTerms")
            || fieldName.Equals("BasicIncoToLocation")
            || fieldName.Equals("Probability")
            || fieldName.Equals("OrderAward")
            || fieldName.Equals("HasConcurrentEngineering")
            || fieldName.Equals("IsLockedByTravelMode")
            || fieldName.Equals("ArchiveStatus")
            || fieldName.Equals("CopyProcessDate")
            || fieldName.Equals("CopyProcessKind")
            || fieldName.Equals("HasPricingRequirementInheritance")
            || fieldName.Equals("ProductCode")
            || fieldName.Equals("Creator.LoginName")
            || fieldName.Equals("Title")
            || fieldName.Equals("Company1.Name1")
            || fieldName.Equals("Company1ID")
            || fieldName.Equals("Company2.Name1")
            || fieldName.Equals("Company2ID")
            || fieldName.Equals("Company3.Name1")
            || fieldName.Equals("Company3ID")
            || fieldName.Equals("Company4.Name1")
            || fieldName.Equals("Company4ID")
            || fieldName.Equals("CreationDate")
            || fieldName.Equals("CreateDate")
            || fieldName.Equals("Modifier.LoginName")
            || fieldName.Equals("ModifyDate")
            || fieldName.Equals("Project.ProjectID")
            || fieldName.StartsWith("Person1.FullName")
            || fieldName.StartsWith("Person2.FullName")
            || fieldName.StartsWith("Person3.FullName")
            || fieldName.StartsWith("Creator.FullName")
            || fieldName.StartsWith("Modifier.FullName")
            || fieldName.StartsWith("PersonSignature1.FullName")
            || fieldName.StartsWith("PersonSignature2.FullName")
            || fieldName.StartsWith("RepresentativePerson.FullName")
            || fieldName.Equals("IsTechnicalReleased")
            || fieldName.Equals("Owner1.LoginName")
            || fieldName.Equals("Owner2.LoginName")
            || fieldName.Equals("Owner3.LoginName")
            || fieldName.Equals("InstallationCountry")
            || fieldName.Equals("VariantCode")
            || fieldName.Equals("FileData")
            || fieldName.Equals("DocumentData")
            || fieldName.Equals("OrderNumber")
            || fieldName.Equals("OrderDate")
            || fieldName.Equals("CommissionNumber")
            || fieldName.Equals("Product")
            || fieldName.Equals("ReferenceDate")
            || fieldName.Equals("BasicCurrency")
            || fieldName.Equals("TargetCurrency")
            || fieldName.Equals("ExchangeRate")
            || fieldName.Equals("InquiryDate")
            || fieldName.Equals("ReleaseDate")
            || fieldName.Equals("ResubmissionDate")
            || fieldName.Equals("CommitmentDate")
            || fieldName.Equals("Language1")
            || fieldName.Equals("Language2")
            || fieldName.Equals("BusinessField")
            || fieldName.Equals("IsFavorite")
            || fieldName.Equals("ShowIncoTerms")
            || fieldName.Equals("IncoTerms")
            || fieldName.Equals("IncoToLocation")
            || fieldName.Equals("IncoCountry")
            || fieldName.Equals("CustomDeliveryDateInfo")
            || fieldName.Equals("ProfileID");
        }

        /// <summary>
        /// Tells whether the part of fieldName before the first dot names a related sub-object.
        /// bProject chooses the project list or the proposal list. Example: "Company3.Name1" yields
        /// "Company3", which gives false for a project and true for a proposal.
        /// </summary>
        public static bool CheckFieldOfSubInstance(string fieldName, bool bProject)
        {
            // Stays empty when there is no dot. An empty name matches no entry, so plain names
            // such as "Description" return false.
            string propertyName = string.Empty;
            int pos = fieldName.IndexOf(".");
            if (pos != -1)
            {
                // Only the first segment counts: "Owner.Address.City" yields "Owner".
                propertyName = fieldName.Substring(0, fieldName.IndexOf("."));
            }
            if (bProject)
            {
                // The project list uses the unnumbered Owner and Person. The proposal list uses
                // the numbered Person1 to Person4 and has no owner entry.
                return (propertyName.Equals("Company1")
                || propertyName.Equals("Company2")
                || propertyName.Equals("Owner")
                || propertyName.Equals("Creator")
                || propertyName.Equals("Modifier")
                || propertyName.Equals("Person"));
            }
            else
            {
                return (propertyName.Equals("Company1")
                || propertyName.Equals("Company2")
                || propertyName.Equals("Company3")
                || propertyName.Equals("Company4")
                || propertyName.Equals("Creator")
                || propertyName.Equals("Modifier")
                || propertyName.Equals("Person1")
                || propertyName.Equals("Person2")
                || propertyName.Equals("Person3")
                || propertyName.Equals("Person4")
                || propertyName.Equals("PersonSignature1")
                || propertyName.Equals("PersonSignature2")
                || propertyName.Equals("RepresentativeCompany")
                || propertyName.Equals("RepresentativePerson"));
            }
        }
    }
}
