/*
 * Resolves project fields for document substitution. GetProjectField returns a field-feed marker
 * for FILEDATA and LONGTITLE and reads other names from a public Project property by reflection.
 * Failing that, it uses the project's custom definition values, loading them through the
 * repository when absent; code fields are then translated through the system codes.
 * GetProjectSubField handles a field path split into parts: Company1 and Company2 resolve as
 * company fields of the proposal's project, and any other path is joined with dots and passed to
 * GetProjectField.
 */
using System;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// Substitutionsroutinen für Projektfelder
    /// </summary>
    public static class SubstituteProject
    {
        public static object GetProjectField(IIdentityService identityService, string substField, Project project, SysCodes sysCodes = null, Enum mode = null, LanguageOptions langs = null)
        {
            //Sonderbehandlung LONGTITLE das Feld wird schon auf Positionebene behandelt fuer kostenvarianten.
            if (substField.Equals("FILEDATA", StringComparison.OrdinalIgnoreCase) || substField.Equals("LONGTITLE", StringComparison.OrdinalIgnoreCase))
                return "<*PLT*>"; // Feldvorschub
            // The nullable flag from mode controls the form of every code translation below and of
            // custom values taken from system codes.
            bool? bMode = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(mode);
            object value = "";
            // The property lookup is case-sensitive while the code-field checks below ignore case,
            // so "projecttype" misses the ProjectType property and is searched among the custom
            // values.
            PropertyInfo prop = typeof(Project).GetProperty(substField);
            if (prop != null)
            {
                // A null project or null property value leaves "", so the code translations below
                // are skipped.
                if (project != null && prop.GetValue(project, null) != null)
                {
                    value = prop.GetValue(project, null);
                }
                if ((value != null) && (value.ToString() != "") && (prop.PropertyType.FullName.Contains("System.DateTime")))
                {
                    value = DateTimeFormattingHelper.FormatDateTime(value, mode, langs);
                }

            }
            else if (project != null)
            {
                // Values are loaded only while the collection is null, so an already loaded
                // collection, even an empty one, is reused on later calls for the same project.
                if (project.ProjectCustomDefinitionValues == null)
                {
                    identityService.Repository<IProjectsRepository>().LoadCustomDefinitionValues(project);
                }

                var cdVals = project.ProjectCustomDefinitionValues;
                // Takes the first entry whose name matches exactly; with no match value stays "".
                var cdValsItem = cdVals?.FirstOrDefault(item => item.CustomPropertyName == substField);
                if (cdValsItem != null)
                {
                    //value
                    value = SubstitutionFieldEvaluator.SubstituteFromSysCodesIfNecessary(cdValsItem.StringValue, cdValsItem.DataGroup, sysCodes, bMode);
                }
            }

            // These fields hold int codes; each is unboxed and replaced by the text of its code
            // group. Example: an InstallationCountry of 5 becomes the LAND entry for code 5.
            if ((substField.Equals("PROJECTTYPE", StringComparison.OrdinalIgnoreCase)) && (value.ToString() != ""))
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "PRJTYP", bMode);

            if ((substField.Equals("BUSINESSFIELD", StringComparison.OrdinalIgnoreCase)) && (value.ToString() != ""))
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "BUSIFIELD", bMode);

            if ((substField.Equals("INSTALLATIONCOUNTRY", StringComparison.OrdinalIgnoreCase)) && (value.ToString() != ""))
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "LAND", bMode);

            if ((substField.Equals("SFPHASE", StringComparison.OrdinalIgnoreCase)) && (value.ToString() != ""))
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "SF_PHASE", bMode);

            if ((substField.Equals("SFPRIORITY", StringComparison.OrdinalIgnoreCase)) && (value.ToString() != ""))
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "SF_PRIORITY", bMode);

            if ((substField.Equals("SFPROJECTEXIT", StringComparison.OrdinalIgnoreCase)) && (value.ToString() != ""))
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "SF_PROJECTEXIT", bMode);

            return value ?? string.Empty;
        }

        /// <summary>
        /// substituteField[0] is not read; [1] selects a company or starts the project path, and
        /// [2] names the company field. Example: {"x","Company1","Name"} gives Company1's Name when
        /// Company1ID is set, otherwise the project field "Company1.Name".
        /// </summary>
        public static string GetProjectSubField(IIdentityService identityService, string[] substituteField, Proposal proposal, SysCodes sysCodes, Enum mode, LanguageOptions langs = null)
        {
            if (proposal.Project?.Company1ID.HasValue == true && substituteField[1] == "Company1")
            {
                if (proposal.Project.Company1 == null)
                {
                    // The loaded company is stored on the project, so later fields of the same
                    // proposal reuse it without another load.
                    proposal.Project.Company1 = identityService.Repository<ICompaniesRepository>().LoadByPrimaryKey((Guid)proposal.Project.Company1ID);
                }
                // Company1 follows the supplier Unicode switch and Company2 the customer switch;
                // both use short-text code substitution.
                return SubstituteCompany.GetCompanyField(substituteField[2], proposal.Project.Company1, sysCodes, proposal, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, SysCodesSubstituteModeEnums.SubstituteMode.ToShortText, langs).ToString();
            }

            if (proposal.Project?.Company2ID != null && substituteField[1] == "Company2")
            {
                if (proposal.Project.Company2 == null)
                {
                    proposal.Project.Company2 = identityService.Repository<ICompaniesRepository>().LoadByPrimaryKey((Guid)proposal.Project.Company2ID);
                }
                return SubstituteCompany.GetCompanyField(substituteField[2], proposal.Project.Company2, sysCodes, proposal, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled, SysCodesSubstituteModeEnums.SubstituteMode.ToShortText, langs).ToString();
            }

            string strField = string.Empty;
            // Joins parts 1 to the end with dots: {"x","A","B"} yields "A.B", and a one-element
            // array yields an empty name.
            for (int i = 1; i <= substituteField.Length - 1; i++)
            {
                if (i != substituteField.Length - 1)
                {
                    strField += substituteField[i] + ".";
                }
                else
                {
                    strField += substituteField[i];
                }
            }
            return GetProjectField(identityService, strField, proposal.Project, sysCodes, mode, langs).ToString();
        }
    }
}
