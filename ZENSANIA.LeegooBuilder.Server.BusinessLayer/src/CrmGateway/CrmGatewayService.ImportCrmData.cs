/*
 * Imports data from a connected CRM system into a project and, optionally, a proposal, and pushes
 * object updates back through the current client. ImportCrmData does the main work. It loads the
 * field assignments, either passed in or taken from stored settings. It finds the targets, or lets
 * the pre-import program event script replace them, and builds the CRM and local data models. It
 * then applies each CRM-to-local or two-way assignment, saves both objects and runs the
 * post-import script. Login validates the client's credentials, prompting the user until it
 * succeeds or is cancelled, and stores changed credentials. ProcessCrmDataImport sets up a client
 * and logs in only when none is configured, then delegates to ImportCrmData.
 * ResolveCrmGatewayStructureItem expands a node of the CRM data model on demand. All of these
 * share CurrentConfiguration and CurrentClient across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities;
using MoreLinq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService : ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.ServiceBase, ICrmGatewayService
    {
        /// <summary>
        /// Erstellt ein Angebot und/oder ein Projekt auf Grundlage der übergebenen Struktur der Daten aus einem anderen
        /// Drittanbietersystem oder aktualisiert ein vorhandenes Angebot und/oder ein Projekt mit neuen, mit übergebenen Daten.
        /// </summary>
        public ImportCrmDataResultParameters ImportCrmData(ImportCrmDataParameters inputParameters, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems = null)
        {
            // Collects the CrmGatewayDataItem of each processed two-way assignment; it is returned
            // as Changes in the result.
            var changes = new List<CrmGatewayLeegooBuilderDataItem>();

            // Copies the caller's sequence once so it is not enumerated again. A null argument
            // becomes an empty list, which makes the next check fall back to the stored settings.
            var assignments = assignedDataItems?.ToList() ?? new List<CrmGatewayAssignedDataItem>();

            // Runs before CurrentConfiguration and CurrentClient are read anywhere in this method.
            InitializeGateway(inputParameters.CrmData.CrmSystem);

            // Only when the caller supplies no assignments, whether null or empty, are the stored
            // assignment settings used instead.
            if (!assignments.HasItems())
            {
                // Existing settings are reused. Otherwise a configuration is created if none
                // exists, settings are loaded for the CRM system and stored on it. Either way the
                // Settings object read later in this method (AssignedDataItems, Options) is the
                // same one used here.
                CrmGatewaySettings configurationSettings = CurrentConfiguration?.Settings ?? ((CurrentConfiguration ??= new CrmConfiguration(_cachingService)).Settings = CrmGatewaySettings.Load(inputParameters.CrmData.CrmSystem));

                // Per-user settings are merged into configurationSettings before its
                // AssignedDataItems are taken, so user-specific assignments are included.
                LoadPerUserSettings(inputParameters.CrmData.CrmSystem, configurationSettings);

                // This can be null if the loaded settings carry no list, which is why the lookups
                // below still fall back to an empty list.
                assignments = configurationSettings.AssignedDataItems;
            }

            // Test parameters name the proposal directly by internal ID. A normal import looks it
            // up from the CRM start ID and the assignments, and the result may be null.
            var proposal = inputParameters is TestImportCrmDataParameters _inputParameters
                ? _proposalService.GetProposal(_inputParameters.InternalProposalId)
                : TryToGetRecommendedProposal(inputParameters.StartId, assignments ?? new List<CrmGatewayAssignedDataItem>());
            if (proposal != null)
            {
                // Additional data is loaded before the pre-import script sees the proposal.
                LoadAdditionalData(proposal);
            }

            // Test parameters name the project directly. Otherwise the project of the found
            // proposal wins, and the start ID lookup runs only when that gives null.
            var project = inputParameters is TestImportCrmDataParameters __inputParameters
                ? _projectService.GetProject(__inputParameters.InternalProjectId)
                : TryToGetRecommendedProject(proposal) ??
                  TryToGetRecommendedProject(inputParameters.StartId, assignments ?? new List<CrmGatewayAssignedDataItem>());
            if (project != null)
            {
                LoadAdditionalData(project);
            }

            // The pre-import script receives the found project and proposal and can return
            // different targets through outputArgs.
            var scriptExecuteResult = _programEventService.CrmDataImporting(
                new CrmDataImportingArgs(CurrentClient, inputParameters, project, proposal), out var outputArgs);
            // Only an explicit HasErrors of true aborts; a null script result lets the import
            // continue. Nothing has been saved at this point, and Changes is null.
            if (scriptExecuteResult?.HasErrors == true)
            {
                return new ImportCrmDataResultParameters
                {
                    OperationResult = new OperationResult(false, scriptExecuteResult.ErrorMessage),
                    Changes = null,
                    Project = project,
                    Proposal = proposal
                };
            }

            // Keeps the objects found before the script so the reload step below can tell which
            // targets the script replaced.
            var importingProposal = proposal;
            var importingProject = project;

            //Projekt und Angebot erstellen, falls erforderlich
            // Without return args the found proposal stays, as the project does; return args for a
            // project-only target set TargetProposal to null on purpose.
            proposal = outputArgs != null ? outputArgs.TargetProposal : proposal;
            // Unlike the proposal, a null TargetProject keeps the found project, so a project can
            // come from either the script or the lookup.
            project = outputArgs?.TargetProject ?? project;
            // All further steps dereference project, while proposal may still be null here.
            if (project is null) { throw new ArgumentException("Target project not set. Check program event script OnCrmDataImporting()."); }

            // Additional data is reloaded for objects the script swapped in, and for the objects
            // found above when the script returns no targets.
            if (importingProposal != outputArgs?.TargetProposal && proposal != null) { LoadAdditionalData(proposal); }
            // Project is non-null after the check above, so no null test is needed before
            // reloading it.
            if (importingProject != outputArgs?.TargetProject) { LoadAdditionalData(project); }

            // The CRM-side model is built from the start object class and ID given by the caller.
            GetCrmGatewayCrmDataModel(inputParameters.StartObjectClassName, inputParameters.StartId);

            // The local model is built only after the script has fixed the targets, so it reflects
            // the project and proposal actually imported into; the proposal ID is null when there
            // is no proposal.
            GetCrmGatewayLocalDataModel(project.InternalProjectID, proposal?.InternalProposalID);

            ///Asynchrone Änderungen in Angeboten/Projektobjekten überschreiben alle notwendigen Werte aus den im Anbietersystem gespeicherten Daten
            if (CurrentConfiguration?.Settings?.AssignedDataItems != null)
            {
                // This pass walks the configuration's stored assignments rather than the local
                // assignments list. It keeps only external paths containing "->", the marker
                // ResolveCrmGatewayStructureItem writes into paths under resolved related objects,
                // and keeps the first item per distinct path.
                CurrentConfiguration.Settings!.AssignedDataItems.ToList().Where(item =>
                        item.ExternalItemFullyQualifiedPropertyName.Contains("->"))
                    .DistinctBy(item => item.ExternalItemFullyQualifiedPropertyName)
                    .ForEach(item =>
                    {
                        // Items with a null or empty FinalValue are left as they are.
                        if (!string.IsNullOrEmpty(item.FinalValue)) { item.CrmGatewayDataItem.SetValue(item.FinalValue); }
                    });
            }

            // Only AssignFromCrm and AssignTwoWay items are applied; any other direction is
            // skipped. A null assignments list yields null here, which the reordering below turns
            // into an empty list.
            var assignedDataItemsToBeProcessed = assignments != null
                ? assignments.Where(item =>
                    item.AssignmentDirection == AssignmentDirection.AssignFromCrm ||
                    item.AssignmentDirection == AssignmentDirection.AssignTwoWay).ToList()
                : null;

            // These collect the persons and companies created or found during this import. A CRM
            // value used by several assignments then resolves to one item, and each collected item
            // has its IDs cached before saving.
            var personItemsToBeSaved = new Persons();
            var companyItemsToBeSaved = new Companies();

            var compileError = string.Empty;

            ///Personenzuweisungen werden im Angebot und Projekt nachträglich gesetzt
            var personAssignments =
                assignedDataItemsToBeProcessed?.Where(item => item.InternalItemFullyQualifiedPropertyName.Contains("Person", StringComparison.InvariantCultureIgnoreCase));
            // The split is a case-insensitive substring test on the internal path. For example,
            // "Proposal.Person1" lands in the person group and "Proposal.Company1" in the other.
            var projectAndProposalAssignments =
                assignedDataItemsToBeProcessed?.Where(item => !item.InternalItemFullyQualifiedPropertyName.Contains("Person", StringComparison.InvariantCultureIgnoreCase));

            // Non-person assignments come first and person assignments last, each keeping its
            // original order. Companies and other fields are therefore set before any person is
            // assigned.
            var sortedAssignments = new List<CrmGatewayAssignedDataItem>();
            if (projectAndProposalAssignments != null)
                sortedAssignments.AddRange(projectAndProposalAssignments);
            if (personAssignments != null)
                sortedAssignments.AddRange(personAssignments);
            assignedDataItemsToBeProcessed = sortedAssignments;

            // Runs with the final sorted list before any assignment value is applied.
            ClearLinkedObjects(assignedDataItemsToBeProcessed, project, proposal);

            //Zusätzliche Verknüpfung der Personen-Firmen-Hilfstabellen in diesen Objekten sicherstellen
            if (proposal?.Person1 != null) { proposal.Person1.Company = proposal.Company1; }
            if (proposal?.Person2 != null) { proposal.Person2.Company = proposal.Company2; }
            if (proposal?.Person3 != null) { proposal.Person3.Company = proposal.Company3; }
            if (proposal?.Person4 != null) { proposal.Person4.Company = proposal.Company4; }

            if (assignedDataItemsToBeProcessed != null)
                foreach (CrmGatewayAssignedDataItem assignment in assignedDataItemsToBeProcessed)
            {
                // Assignments whose node is none of the three cases below change nothing, but
                // two-way ones are still recorded in changes after the switch.
                switch (assignment.DataModelNode)
                {
                    case DataModelNode.LeegooProjektfelder:
                        // Looks up the target project property by the assignment's internal path;
                        // an unknown path gives null.
                        var projectPropertyInfo =
                            project.PropertyCache.GetValueOrDefault(assignment.InternalItemFullyQualifiedPropertyName);

                        // An unknown property, or one without a database type, is only logged at
                        // debug level and the assignment is skipped.
                        if (projectPropertyInfo?.DatabaseRelevantType == null)
                        {
                            LogService.LogDebug("ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway.CrmGatewayService.ImportCrmData", $"EditCrmDataExchangeService.ImportCrmData: Property Nicht Gefunden: {assignment.InternalItemFullyQualifiedPropertyName}: Projekt:{project.ProjectID}:{project.Description}");
                            break;
                        }

                        // This pattern tests the assignment's own ClassName and PropertyInfo, not
                        // projectPropertyInfo. It takes the branch for integer configuration
                        // items, and this branch always ends the project case, whatever the value.
                        if (assignment is { ClassName: "ConfigurationItem", PropertyInfo: { DatabaseRelevantType: "INT" } })
                        {
                            // A null DataValue counts as not matching, through the ?? false.
                            if (assignment.CrmGatewayDataItem.DataValue?.StartsWith("LBID:") ?? false)
                            {
                                var propertyValue = assignment.CrmGatewayDataItem.DataValue;
                                // The bare prefix "LBID:" is 5 characters long, so it has no ID
                                // after it and is ignored.
                                if (propertyValue.Length > 5)
                                {
                                    // For "LBID:1234" the ID text is "1234".
                                    var idValue = propertyValue.Substring(5);
                                    // Uses a separate database context, disposed after the copy,
                                    // to read the source proposal.
                                    using (Entity dbContext = _dbFactory.Create())
                                    {
                                        // The match compares InternalProposalID as a string, so
                                        // the ID text must equal its ToString form exactly; for
                                        // example, "01234" does not match 1234.
                                        Proposal sourceProposal = dbContext
                                            .GetEntityQuery<Common.DataTransferObjects.Entity.Proposal, Proposal>()
                                            .FirstOrDefault(item => item.InternalProposalID.ToString() == idValue);
                                        if (sourceProposal != null)
                                        {
                                            // Only configuration items with CalculationBlockType 4
                                            // are taken from the source proposal and added to the
                                            // current proposal's collection.
                                            var postkalkulationCostItems = sourceProposal.ConfigurationItemList
                                                .Where(item => item.CalculationBlockType == 4).ToList();
                                            foreach (var costItem in postkalkulationCostItems)
                                            {
                                                proposal.ConfigurationItemCollection.Add(costItem);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }

                        // The collection is created before the custom-definition branch needs it,
                        // even when the property turns out not to be a custom definition.
                        if (project.ProjectCustomDefinitionValues == null)
                            project.ProjectCustomDefinitionValues = new ProjectCustomDefinitionValues();

                        // Custom-definition properties are handled only here. The break at the end
                        // of this block leaves the project case, so the generic setters below
                        // never run for them.
                        if (projectPropertyInfo.ProjectCustomDefinitionAssignmentRelevant || projectPropertyInfo.ProjectCustomDefinitionRequirementAssignmentRelevant)
                        {
                            // The type name is matched upper-cased, so the stored type is compared
                            // case-insensitively.
                            switch (projectPropertyInfo.DatabaseRelevantType.ToUpper())
                            {
                                case "PROJECTCUSTOMDEFINITIONVALUEITEM":
                                    // The key is the internal project ID and the value
                                    // concatenated with no separator; for project 42 and value "7"
                                    // it is "427". The single value is added only when no such key
                                    // exists yet.
                                    if (project.ProjectCustomDefinitionValues.Collection.Keys.All(key => key != $"{project.InternalProjectID}{assignment.CrmGatewayDataItem.DataValue}"))
                                    {
                                        _projectService.AddProjectCustomDefinitionValue(
                                            project.InternalProjectID,
                                            assignment.CrmGatewayDataItem.DataValue,
                                            project: project);
                                    }
                                    break;
                                // List variants pass the raw DataValue with no duplicate check
                                // here, so any filtering happens inside the project service.
                                case "PROJECTCUSTOMDEFINITIONVALUEITEMLIST":
                                    _projectService.AddProjectCustomDefinitionValues(
                                        project.InternalProjectID,
                                        assignment.CrmGatewayDataItem.DataValue,
                                        requirement: false,
                                        project: project);
                                    break;
                                // Same key test as the non-requirement single value, but the value
                                // is added as a requirement.
                                case "PROJECTCUSTOMDEFINITIONREQUIREMENTVALUEITEM":
                                    if (project.ProjectCustomDefinitionValues.Collection.Keys.All(key => key != $"{project.InternalProjectID}{assignment.CrmGatewayDataItem.DataValue}"))
                                    {
                                        _projectService.AddProjectCustomDefinitionValue(
                                            project.InternalProjectID,
                                            assignment.CrmGatewayDataItem.DataValue,
                                            requirement: true,
                                            project: project);
                                    }
                                    break;
                                case "PROJECTCUSTOMDEFINITIONREQUIREMENTVALUEITEMLIST":
                                    _projectService.AddProjectCustomDefinitionValues(
                                        project.InternalProjectID,
                                        assignment.CrmGatewayDataItem.DataValue,
                                        requirement: true,
                                        project: project);
                                    break;
                                // Any other custom-definition type passes the whole data item
                                // instead of its DataValue.
                                default:
                                    _projectService.AddProjectCustomDefinitionValues(
                                        project.InternalProjectID,
                                        assignment.CrmGatewayDataItem,
                                        requirement: false, project: project);
                                    break;
                            }
                            break;
                        }

                        // Repeats the lookup done above, which is non-null at this point, and
                        // dispatches on the upper-cased database type.
                        switch (project.PropertyCache.GetValueOrDefault(assignment.InternalItemFullyQualifiedPropertyName)?.DatabaseRelevantType.ToUpper())
                        {
                            case "PERSON":
                                {
                                    PersonItem personItem = null;
                                    // When the value counts as empty, personItem stays null and is
                                    // passed on as null to the setter.
                                    if (!assignment.FinalValue.CorrespondsToEmptyValue())
                                    {
                                        // Reuses a person collected earlier in this import,
                                        // matched first by LeegooBuilderId and then by Lb9Id.
                                        personItem = personItemsToBeSaved.FirstOrDefault(item => item.LeegooBuilderId == assignment.FinalValue) ??
                                                     personItemsToBeSaved.FirstOrDefault(item => item.Lb9Id == assignment.FinalValue);
                                        if (personItem == null)
                                        {
                                            // Only when no collected person matches is the person
                                            // looked up or created from the value and its
                                            // converter.
                                            personItem = CreateAndOrFindPerson(personItem, assignment.FinalValue, assignment.ValueConverter);
                                            // Only persons that have a LeegooBuilderId are
                                            // collected for ID caching and reuse.
                                            if (personItem?.LeegooBuilderId != null)
                                                personItemsToBeSaved.AddIfNotContained((PersonItem)personItem);
                                        }
                                    }

                                    // Called whether or not a person was found, so an empty value
                                    // reaches the setter as null.
                                    SetProposalProjectProperty(project, assignment, personItem);
                                    break;
                                }
                            // Companies follow the same empty-value rule, collector reuse,
                            // lookup-or-create and collection rule as persons above.
                            case "COMPANY":
                                {
                                    CompanyItem companyItem = null;
                                    if(!assignment.FinalValue.CorrespondsToEmptyValue())
                                    {
                                        companyItem = companyItemsToBeSaved.FirstOrDefault(item => item.LeegooBuilderId == assignment.FinalValue)
                                               ?? companyItemsToBeSaved.FirstOrDefault(item => item.Lb9Id == assignment.FinalValue);
                                        if (companyItem == null)
                                        {
                                            companyItem = CreateAndOrFindCompany(companyItem, assignment.FinalValue, assignment.ValueConverter);
                                            if (companyItem?.LeegooBuilderId != null)
                                                companyItemsToBeSaved.AddIfNotContained((CompanyItem)companyItem);
                                        }
                                    }

                                    SetProposalProjectProperty(project, assignment, companyItem);
                                    break;
                                }

                            // Documentation is written only when the assignment targets the
                            // project's or the proposal's documentation; otherwise the value is
                            // dropped.
                            case "HTMLDOCUMENTATIONITEM":
                                {
                                    if (!IsProjectsDocumentation(project, assignment) && !IsProposalsDocumentation(proposal, assignment))
                                    {
                                        break;
                                    }
                                    // The documentation object is created on demand before any
                                    // text is written to it.
                                    if (project.Documentation == null)
                                    {
                                        project.Documentation = new ProjectDocumentation();
                                    }

                                    string text = assignment.FinalValue;
                                    // An empty value clears the documentation text to an empty
                                    // string instead of leaving the old text.
                                    if (text.CorrespondsToEmptyValue())
                                    {
                                        project.Documentation.HTMLDocumentationItem.DocumentationText =
                                            string.Empty;
                                        break;
                                    }

                                    // The file name is built from ProjectID; project "P-100" gives
                                    // "ProjectDocumentation_P-100.htm" in the temp directory,
                                    // joined with a backslash.
                                    var filename = $"ProjectDocumentation_{project.ProjectID}.htm";
                                    var fullFilename = $"{ProjectDataExchangeFileyBascePath.LEEGOOBUILDER_TEMP_DIRECTORY}\\{filename}";

                                    // The conversion below runs only when the value contains
                                    // neither '<' nor '>'. A value containing either falls through
                                    // to the outer break without setting any text.
                                    if (!text.ContainsAny('<', '>'))
                                    {
                                        if (!text.ContainsAny('\n', '\r'))
                                        {
                                            // A single-line value is replaced by the content of
                                            // the project's temp documentation file. If that file
                                            // does not exist, the read throws and the import
                                            // stops.
                                            text = System.IO.File.ReadAllText(fullFilename);
                                        }

                                        project.Documentation.HTMLDocumentationItem.DocumentationText =
                                            text
                                                .ReplaceFirst("<html>", @"<html xmlns:st='urn:schemas-microsoft-com:office:smarttags' xmlns:o='urn:schemas-microsoft-com:office:office' xmlns:v='urn:schemas-microsoft-com:vml' xmlns:m='http://schemas.microsoft.com/office/2004/12/omml' xmlns:w='http://schemas.microsoft.com/office/word/2003/wordml' xmlns='http://www.w3.org/TR/REC-html40'>", StringComparison.InvariantCultureIgnoreCase)
                                                .ReplaceFirst("<html>", @"<html xmlns:st='urn:schemas-microsoft-com:office:smarttags' xmlns:o='urn:schemas-microsoft-com:office:office' xmlns:v='urn:schemas-microsoft-com:vml' xmlns:m='http://schemas.microsoft.com/office/2004/12/omml' xmlns:w='http://schemas.microsoft.com/office/word/2003/wordml' xmlns='http://www.w3.org/TR/REC-html40'>", StringComparison.InvariantCultureIgnoreCase)
                                                .Replace("<xml>", "")
                                                .ReplaceFirst("<head>",
                                                    "<head>" + @"
<!--[if gte mso 10]>" + @"
<style>
/* Style Definitions */" + @"
table.MsoNormalTable" + @"
            {mso-style-name:""Normale Tabelle"";" + @"
            mso-tstyle-rowband-size:0;" + @"
            mso-tstyle-colband-size:0;" + @"
            mso-style-noshow:yes;" + @"
            mso-style-parent:"""";" + @"
            mso-padding-alt:0cm 5.4pt 0cm 5.4pt;" + @"
            mso-para-margin-top:0cm;" + @"
            mso-para-margin-right:0cm;" + @"
            mso-para-margin-bottom:10.0pt;" + @"
            mso-para-margin-left:0cm;" + @"
            mso-pagination:widow-orphan;" + @"
            font-size:11.0pt;" + @"
            font-family:""Calibri"",sans-serif;" + @"
            mso-ascii-font-family:Calibri;" + @"
            mso-ascii-theme-font:minor-latin;" + @"
            mso-fareast-font-family:""Times New Roman"";" + @"
            mso-fareast-theme-font:minor-fareast;" + @"
            mso-hansi-font-family:Calibri;" + @"
            mso-hansi-theme-font:minor-latin;" + @"
            mso-bidi-font-family:""Times New Roman"";" + @"
            mso-bidi-theme-font:minor-bidi;}" + @"
</style>" + @"
<! [endif]-->" +
                                                    @"<style>
/* Font Definitions */ " + @"
 @font-face " + @"
            {font-family:""Verdana"";" + @"
            panose-1:2 11 6 4 3 5 4 4 2 4;" + @"
            mso-font-charset:0;" + @"
            mso-generic-font-family:swiss;" + @"
            mso-font-pitch:variable;" + @"
            mso-font-signature:-1610612033 7930367 8 0 27261183 0;}" +
                                                    @"@font-face " + @"
            {font-family:""Cambria Math"";" + @"
            panose-1:2 4 5 3 5 4 6 3 2 4;" + @"
            mso-font-charset:1;" + @"
            mso-generic-font-family:roman;" + @"
            mso-font-format:other;" + @"
            mso-font-pitch:variable;" + @"
            mso-font-signature:0 0 0 0 0 0;}" + @"
@font-face " + @"
            {font-family:Calibri;" + @"
            panose-1:2 15 5 2 2 2 4 3 2 4;" + @"
            mso-font-charset:0;" + @"
            mso-generic-font-family:swiss;" + @"
            mso-font-pitch:variable;" + @"
            mso-font-signature:-536870145 1073786111 1 0 415 0;}" + @"
</style></head>").ReplaceFirst("</a>\n</p>", "</a></p>")
                                                        .Replace("src=\"file://", "src=\"")
                                                        .Replace("<img alt=\"\" style=\"WIDTH: 48pt; HEIGHT: 27pt\"", "<img alt=\"Bild\" style=\"WIDTH: 100px; HEIGHT: 21px\"")
                                            ;

                                        /*Änderungen für durch Word erstellte Inhalte:
                                        Meta-Zeichencode und http-equiv
                                         */
                                        if (project.Documentation.HTMLDocumentationItem.DocumentationText.Contains("ProgId"))
                                        {
                                            // The search strings here contain the line breaks and
                                            // indentation exactly as written in this source, so
                                            // they only match text with that same whitespace.
                                            project.Documentation.HTMLDocumentationItem.DocumentationText = project.Documentation.HTMLDocumentationItem.DocumentationText
                                                    .Replace(
                                                        @"HEIGHT: 27px",
                                                        @"HEIGHT: 21px")
                                                    .Replace(@".font5
                                                {mso-style-parent:Standard;mso-style-name:Fett;}",
                                                        @".font5
                                                {mso-style-parent:Standard;mso-style-name:Fett;
                                                font-weight:bold;mso-bidi-font-weight:normal;COLOR: #000000;}");

                                            // Drops the suppressLineBreaks class token and keeps
                                            // ParaRTL.
                                            if (project.Documentation.HTMLDocumentationItem.DocumentationText.Contains("suppressLineBreaks"))
                                            {
                                                project.Documentation.HTMLDocumentationItem.DocumentationText = project.Documentation.HTMLDocumentationItem.DocumentationText.Replace(@"ParaRTL suppressLineBreaks", @"ParaRTL");
                                            }

                                            //meta
                                            if (project.Documentation.HTMLDocumentationItem.DocumentationText.Contains(@"http-equiv=Content-Type"))
                                            {
                                                // The meta text runs from just after the first
                                                // "<meta content=" to the last "charset". For `<meta
                                                // content="text/html; charset=windows-1252">`,
                                                // metatext is `"text/html; ` and the whole tag is
                                                // replaced by neu.
                                                string searchfor = "<meta content=";
                                                int start = project.Documentation.HTMLDocumentationItem.DocumentationText.IndexOf(searchfor) + searchfor.Length;
                                                int end = project.Documentation.HTMLDocumentationItem.DocumentationText.LastIndexOf("charset");
                                                string metatext = project.Documentation.HTMLDocumentationItem.DocumentationText.Substring(start, end - start);
                                                string neu = "<meta http-equiv=Content-Type content=text/html; charset=utf-8>";

                                                // If the tag declares any other charset, the rebuilt
                                                // search string is not found and the text stays
                                                // unchanged.
                                                project.Documentation.HTMLDocumentationItem.DocumentationText = project.Documentation.HTMLDocumentationItem.DocumentationText
                                                    .ReplaceFirst(@"<meta content=" + metatext + @"charset=windows-1252"">", neu);

                                            }
                                        }
                                        else
                                        {
                                            // Content without "ProgId" only gets a non-breaking
                                            // space appended after the last "<o:p>".
                                            project.Documentation.HTMLDocumentationItem.DocumentationText =
                                                project.Documentation.HTMLDocumentationItem.DocumentationText.ReplaceLast(@"<o:p>", @"<o:p>&nbsp;");
                                        }

                                        using StreamReader reader = new StreamReader(fullFilename);
                                        text = reader.ReadToEnd();
                                        reader.Close();

                                        break;
                                    }

                                    break;
                                }
                            default:
                                // Any other property type is set from FinalValue through the
                                // cached dynamic setter of the project property.
                                project.PropertyCache.GetValueOrDefault(assignment.InternalItemFullyQualifiedPropertyName)?.DynamicSetter(project, assignment.FinalValue);
                                break;
                        }

                        // Ends the project case; the two-way check below still runs for this
                        // assignment.
                        break;

                    case DataModelNode.LeegooBuilderAngebote:
                        // Proposal fields are resolved against the proposal's PropertyCache, and
                        // the type is upper-cased with the invariant culture.
                        switch (proposal.PropertyCache.GetValueOrDefault(assignment.InternalItemFullyQualifiedPropertyName)?.DatabaseRelevantType.ToUpperInvariant())
                        {
                            // An unknown proposal property is only logged; the assignment is still
                            // recorded if it is two-way.
                            case null:
                                LogService.LogDebug("ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway.CrmGatewayService.ImportCrmData", $"EditCrmDataExchangeService.ImportCrmData: Property Nicht Gefunden: {assignment.InternalItemFullyQualifiedPropertyName}: Angebot:{proposal.ProposalID}:{proposal.Title}");
                                break;
                            // Persons and companies follow the same rules as in the project case
                            // but are set on the proposal.
                            case "PERSON":
                                {
                                    PersonItem personItem = null;
                                    if(!assignment.FinalValue.CorrespondsToEmptyValue())
                                    {
                                        personItem = personItemsToBeSaved.FirstOrDefault(item => item.LeegooBuilderId == assignment.FinalValue) ??
                                                     personItemsToBeSaved.FirstOrDefault(item => item.Lb9Id == assignment.FinalValue);
                                        if (personItem == null)
                                        {
                                            personItem = CreateAndOrFindPerson(personItem, assignment.FinalValue, assignment.ValueConverter);
                                            if (personItem?.LeegooBuilderId != null)
                                                personItemsToBeSaved.AddIfNotContained((PersonItem)personItem);
                                        }
                                    }

                                    SetProposalProjectProperty(proposal, assignment, personItem);
                                    break;
                                }
                            case "COMPANY":
                                {
                                    CompanyItem companyItem = null;
                                    if(!assignment.FinalValue.CorrespondsToEmptyValue())
                                    {
                                        companyItem = companyItemsToBeSaved.FirstOrDefault(item => item.LeegooBuilderId == assignment.FinalValue)
                                               ?? companyItemsToBeSaved.FirstOrDefault(item => item.Lb9Id == assignment.FinalValue);
                                        if (companyItem == null)
                                        {
                                            companyItem = CreateAndOrFindCompany(companyItem, assignment.FinalValue, assignment.ValueConverter);
                                            if (companyItem?.LeegooBuilderId != null)
                                                companyItemsToBeSaved.AddIfNotContained((CompanyItem)companyItem);
                                        }
                                    }

                                    SetProposalProjectProperty(proposal, assignment, companyItem);
                                    break;
                                }
                            // The collection is created before the proposal service adds the value
                            // into it.
                            case "PROPOSALCUSTOMDEFINITIONVALUEITEM":
                                if (proposal.ProposalCustomDefinitionValues == null) proposal.ProposalCustomDefinitionValues = new ProposalCustomDefinitionValues();
                                _proposalService.AddProposalCustomDefinitionValue(proposal.InternalProposalID, assignment.CrmGatewayDataItem.DataValue, proposal);
                                break;
                            // Technologies are added from the raw DataValue; the collection is
                            // created first if it is missing.
                            case "PROPOSALTECHNOLOGYITEM":
                                if (proposal.ProposalTechnologies == null) proposal.ProposalTechnologies = new ProposalTechnologies();
                                _proposalService.AddTechnologies(proposal.InternalProposalID, assignment.CrmGatewayDataItem.DataValue, proposal: proposal);
                                break;
                            // Configuration items are not set directly; their calculation data is
                            // imported from DataValue by the proposal service.
                            case "CONFIGURATIONITEM":
                                    _proposalService.ImportCalculationData(proposal.InternalProposalID, assignment.CrmGatewayDataItem.DataValue,
                                        proposal: proposal);
                                break;
                            // Unlike the project case, there is no check of which documentation
                            // the assignment targets. An empty value clears nothing, and the text
                            // is written to the project's documentation, not the proposal's.
                            case "HTMLDOCUMENTATIONITEM":
                                {
                                    if (project.Documentation == null)
                                    {
                                        project.Documentation = new ProjectDocumentation();
                                    }

                                    // As in the project case, the text is converted only when it
                                    // contains no '<' or '>', and a single-line value is replaced
                                    // by the temp file content.
                                    string text = assignment.FinalValue;

                                    var filename = $"ProjectDocumentation_{project.ProjectID}.htm";
                                    var fullFilename = $"{ProjectDataExchangeFileyBascePath.LEEGOOBUILDER_TEMP_DIRECTORY}\\{filename}";

                                    if (!text.ContainsAny('<', '>'))
                                    {
                                        if (!text.ContainsAny('\n', '\r'))
                                        {
                                            text = System.IO.File.ReadAllText(fullFilename);
                                        }

                                        // Differs from the project conversion. CRLF pairs are
                                        // removed before the remaining LF characters become
                                        // "<br>", so "a\r\nb\nc" turns into "ab<br>c". Images get
                                        // a different size and a display:block style before each
                                        // src attribute.
                                        project.Documentation.HTMLDocumentationItem.DocumentationText =
                                            text
                                                .ReplaceFirst("<html>", @"<html xmlns:st='urn:schemas-microsoft-com:office:smarttags' xmlns:o='urn:schemas-microsoft-com:office:office' xmlns:v='urn:schemas-microsoft-com:vml' xmlns:m='http://schemas.microsoft.com/office/2004/12/omml' xmlns:w='http://schemas.microsoft.com/office/word/2003/wordml' xmlns='http://www.w3.org/TR/REC-html40'>", StringComparison.InvariantCultureIgnoreCase)
                                                .ReplaceFirst("<html>", @"<html xmlns:st='urn:schemas-microsoft-com:office:smarttags' xmlns:o='urn:schemas-microsoft-com:office:office' xmlns:v='urn:schemas-microsoft-com:vml' xmlns:m='http://schemas.microsoft.com/office/2004/12/omml' xmlns:w='http://schemas.microsoft.com/office/word/2003/wordml' xmlns='http://www.w3.org/TR/REC-html40'>", StringComparison.InvariantCultureIgnoreCase)
                                                .Replace("<xml>", "")
                                                .ReplaceFirst("<head>",
                                                    "<head>" +
                                                    @"<! -- [if gte mso 10]>" +
                                                    @"<style>
/* Style Definitions */" + @"
table.MsoNormalTable" + @"
            {mso-style-name:""Normale Tabelle"";" + @"
            mso-tstyle-rowband-size:0;" + @"
            mso-tstyle-colband-size:0;" + @"
            mso-style-noshow:yes;" + @"
            mso-style-parent:"""";" + @"
            mso-padding-alt:0cm 5.4pt 0cm 5.4pt;" + @"
            mso-para-margin-top:0cm;" + @"
            mso-para-margin-right:0cm;" + @"
            mso-para-margin-bottom:10.0pt;" + @"
            mso-para-margin-left:0cm;" + @"
            mso-pagination:widow-orphan;" + @"
            font-size:11.0pt;" + @"
            font-family:""Calibri"",sans-serif;" + @"
            mso-ascii-font-family:Calibri;" + @"
            mso-ascii-theme-font:minor-latin;" + @"
            mso-fareast-font-family:""Times New Roman"";" + @"
            mso-fareast-theme-font:minor-fareast;" + @"
            mso-hansi-font-family:Calibri;" + @"
            mso-hansi-theme-font:minor-latin;" + @"
            mso-bidi-font-family:""Times New Roman"";" + @"
            mso-bidi-theme-font:minor-bidi;}" + @"
</style>" + @"
<! [endif]-->" +
                                                    @"<style>
/* Font Definitions */ " + @"
 @font-face " + @"
            {font-family:""Verdana"";" + @"
            panose-1:2 11 6 4 3 5 4 4 2 4;" + @"
            mso-font-charset:0;" + @"
            mso-generic-font-family:swiss;" + @"
            mso-font-pitch:variable;" + @"
            mso-font-signature:-1610612033 7930367 8 0 27261183 0;}" +
                                                    @"@font-face " + @"
            {font-family:""Cambria Math"";" + @"
            panose-1:2 4 5 3 5 4 6 3 2 4;" + @"
            mso-font-charset:1;" + @"
            mso-generic-font-family:roman;" + @"
            mso-font-format:other;" + @"
            mso-font-pitch:variable;" + @"
            mso-font-signature:0 0 0 0 0 0;}" + @"
@font-face " + @"
            {font-family:Calibri;" + @"
            panose-1:2 15 5 2 2 2 4 3 2 4;" + @"
            mso-font-charset:0;" + @"
            mso-generic-font-family:swiss;" + @"
            mso-font-pitch:variable;" + @"
            mso-font-signature:-536870145 1073786111 1 0 415 0;}" + @"
</style></head>").ReplaceFirst("</a>\n</p>", "</a></p>")
                                                        .Replace("\r\n", "")
                                                        .Replace("src=\"file://", "src=\"")
                                                        .Replace("\n", "<br>")
                                                        .Replace("WIDTH: 48pt; HEIGHT: 27pt", "WIDTH: 62; HEIGHT: 27")
                                                        .Replace(@" src=""", " style=\"DISPLAY: block\" src=\"");

                                            // For Word content, the image widths and heights and
                                            // the bold .font5 style are adjusted; the search
                                            // strings again depend on the exact whitespace shown.
                                            if (project.Documentation.HTMLDocumentationItem.DocumentationText.Contains("ProgId"))
                                            {
                                                project.Documentation.HTMLDocumentationItem.DocumentationText = project.Documentation.HTMLDocumentationItem.DocumentationText
                                                    .Replace(
                                                        @"WIDTH: 62 px",
                                                        @"WIDTH: 100px")
                                                    .Replace(
                                                        @"HEIGHT: 27px",
                                                        @"HEIGHT: 21px")
                                                    .Replace(@".font5
                                            {mso-style-parent:Standard;mso-style-name:Fett;}",
                                                        @".font5
                                            {mso-style-parent:Standard;mso-style-name:Fett;
                                            font-weight:bold;mso-bidi-font-weight:normal;COLOR: #000000;}");
                                            }

                                            using StreamReader reader = new StreamReader(fullFilename);
                                            text = reader.ReadToEnd();
                                            reader.Close();

                                            break;
                                        }

                                        break;
                                    }
                            // Any other proposal property type is set from FinalValue through the
                            // cached dynamic setter.
                            default:
                                proposal.PropertyCache.GetValueOrDefault(assignment.InternalItemFullyQualifiedPropertyName)?.DynamicSetter(proposal, assignment.FinalValue);
                                break;
                        }
                        break;
                    // Combined project and proposal data is also resolved against the proposal's
                    // PropertyCache.
                    case DataModelNode.LeegooProjektAngebotdaten:
                        switch (proposal.PropertyCache.GetValueOrDefault(assignment.InternalItemFullyQualifiedPropertyName)?.DatabaseRelevantType.ToUpperInvariant())
                        {
                            case null:
                                LogService.LogDebug("ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway.CrmGatewayService.ImportCrmData", $"EditCrmDataExchangeService.ImportCrmData: Property Nicht Gefunden: {assignment.InternalItemFullyQualifiedPropertyName}: Angebot:{proposal.ProposalID}:{proposal.Title}");
                                break;
                            // Persons and companies use the same collector and lookup rules as the
                            // other cases and are set on the proposal.
                            case "PERSON":
                                {
                                    PersonItem personItem = null;
                                    if (!assignment.FinalValue.CorrespondsToEmptyValue())
                                    {
                                        personItem = personItemsToBeSaved.FirstOrDefault(item => item.LeegooBuilderId == assignment.FinalValue) ??
                                                 personItemsToBeSaved.FirstOrDefault(item => item.Lb9Id == assignment.FinalValue);
                                        if (personItem == null)
                                        {
                                            personItem = CreateAndOrFindPerson(personItem, assignment.FinalValue, assignment.ValueConverter);
                                            if (personItem?.LeegooBuilderId != null)
                                                personItemsToBeSaved.AddIfNotContained((PersonItem)personItem);
                                        }
                                    }

                                    SetProposalProjectProperty(proposal, assignment, personItem);
                                    break;
                                }
                            case "COMPANY":
                                {
                                    CompanyItem companyItem = null;
                                    if(!assignment.FinalValue.CorrespondsToEmptyValue())
                                    {
                                        companyItem = companyItemsToBeSaved.FirstOrDefault(item => item.LeegooBuilderId == assignment.FinalValue)
                                               ?? companyItemsToBeSaved.FirstOrDefault(item => item.Lb9Id == assignment.FinalValue);
                                        if (companyItem == null)
                                        {
                                            companyItem = CreateAndOrFindCompany(companyItem, assignment.FinalValue, assignment.ValueConverter);
                                            if (companyItem?.LeegooBuilderId != null)
                                                companyItemsToBeSaved.AddIfNotContained((CompanyItem)companyItem);
                                        }
                                    }

                                    SetProposalProjectProperty(proposal, assignment, companyItem);
                                    break;
                                }
                            // Custom definition values are added through the proposal service
                            // after making sure the collection exists.
                            case "PROPOSALCUSTOMDEFINITIONVALUEITEM":
                                if (proposal.ProposalCustomDefinitionValues == null) proposal.ProposalCustomDefinitionValues = new ProposalCustomDefinitionValues();
                                _proposalService.AddProposalCustomDefinitionValue(proposal.InternalProposalID, assignment.CrmGatewayDataItem.DataValue, proposal);
                                break;
                            default:
                                // Other types are set by walking the internal property path on the
                                // proposal instead of using the dynamic setter.
                                EntityHelpers.PropertyPathHelpers.SetPropertyValue(proposal, assignment.InternalItemFullyQualifiedPropertyName, assignment.FinalValue);
                                break;
                        }
                        break;
                }

                // Recorded after the node switch, whether or not a property was found or changed.
                if (assignment.AssignmentDirection == AssignmentDirection.AssignTwoWay)
                {
                    changes.Add(assignment.CrmGatewayDataItem);
                }
            }

            if (!string.IsNullOrEmpty(compileError))
            {
                return new ImportCrmDataResultParameters
                {
                    OperationResult = new OperationResult(false, compileError),
                    Changes = changes,
                    Project = project,
                    Proposal = proposal
                };
            }

            // Custom definition values with null or empty text are removed before saving, so empty
            // CRM values added above are not stored.
            if (project.ProjectCustomDefinitionValues != null)
            {
                project.ProjectCustomDefinitionValues.RemoveWhere(item => string.IsNullOrEmpty(item.StringValue));
            }
            // Proposal custom definition values with null or empty text are removed in the same
            // way.
            if (proposal != null)
            {
                if (proposal.ProposalCustomDefinitionValues != null)
                {
                    proposal.ProposalCustomDefinitionValues.RemoveWhere(item => string.IsNullOrEmpty(item.StringValue));
                }
            }

            // IDs are cached for the collected companies first, then for the collected persons,
            // before any object is saved.
            companyItemsToBeSaved.ForEach(item => CacheCompanyProjectAndProposalIds(item));
            personItemsToBeSaved.ForEach(item => CachePersonProjectAndProposalIds(item));

            // The proposal is saved before the project.
            if (proposal != null)
            {
                _proposalService.Save(proposal);
            }

            // The project is always saved, since it is guaranteed non-null above.
            _projectService.SaveProject(project);
            
            //Nach diesem Import durchzuführende Ereignisprozedur
            scriptExecuteResult = _programEventService.CrmDataImported(new CrmDataImportedArgs(CurrentClient, project, proposal), out var _outputArgs);
            // This error result comes after both objects were saved, so it reports the script
            // failure without undoing the saves.
            if (scriptExecuteResult.HasErrors)
            {
                return new ImportCrmDataResultParameters
                {
                    OperationResult = new OperationResult(false, scriptExecuteResult.ErrorMessage),
                    Changes = null,
                    Project = project,
                    Proposal = proposal
                };
            }
            
            // Stays false when there is no proposal.
            var needsInitialisation = false;
            if (proposal != null)
            {
                using var dbContext = _dbFactory.Create();
                // Checked with a new context after saving. For example, it is true when no
                // ConfigurationItem row exists yet for the saved proposal's internal ID.
                needsInitialisation = !dbContext.ConfigurationItem.Any(item => item.InternalProposalID == proposal.InternalProposalID);
            }
            // Set only on the successful path, and set to null when the import had no proposal.
            LatestImportedProposal = proposal;

            var result = new ImportCrmDataResultParameters
            {
                OperationResult = new OperationResult { Successful = true },
                Changes = changes,
                Project = project,
                Proposal = proposal
            };
            // Defaults to DoNothing when no configuration, settings or options are present.
            result.AfterImportAction = CurrentConfiguration?.Settings?.Options?.AfterImportAction ?? CrmAfterImportAction.DoNothing;
            result.ProposalNeedsInitialisation = needsInitialisation;
            return result;
        }

        /// <returns>true, falls der Login erfolgreich war, ansonsten false.</returns>
        public bool Login(CrmGatewayLoginProperties loginCredentialProperties, out string errorResult)
        {
            // Without a configured client, Login returns false with an empty error message and
            // does not prompt the user.
            if (CurrentConfiguration?.Client == null)
            {
                errorResult = string.Empty;
                return false;
            }

            errorResult = string.Empty;
            // Takes the first stored credential for the client's CRM system, if any.
            var loginCredential = CurrentConfiguration?.Settings?.LoginCredentials?.FirstOrDefault(item =>
                item.CrmSystem == CurrentConfiguration?.Client.CrmSystem);
            // Validation, and storage of the credentials afterwards, is needed when nothing is
            // stored or the supplied properties do not equal the stored ones. A null stored
            // property set also counts as different.
            var validationRequired = loginCredential == null ||
                                     loginCredential.CrmGatewayLoginProperties?
                                         .Equals(loginCredentialProperties) != true;
         
            bool result = false;
            // Repeats until a login succeeds or the user cancels the credentials dialog.
            while (!result)
            {
                // With no credentials yet, no login is tried and the user is asked straight away.
                if (loginCredentialProperties != null)
                {
                    LoginResult loginResult = CurrentConfiguration?.Client.Login(loginCredentialProperties, (parameters) =>
                    {
                        throw new NotImplementedException("The callback delegate for login is not implemented, yet");
                    });

                    // Keeps the last error message so the dialog can show it.
                    errorResult = loginResult?.ErrorMessage ?? string.Empty;

                    // A null login result counts as success.
                    result = loginResult == null || !loginResult.HasErrors;
                }

                if (!result)
                {
                    // The dialog is given the last error and any stored credentials for this CRM
                    // system.
                    var args = new AskUserForExternalCredentialsArgs
                    {
                        LoginResultMessage = errorResult,
                        ExternalSystem = loginCredential?.CrmSystem.ToString(),
                        LoginCredentials = loginCredential?.CrmGatewayLoginProperties
                    };
                    var dialogResult = _clientCommunicationService.AskUserForExternalCredentials(args);
                    // Cancelling returns false without changing or saving the stored credentials.
                    if (dialogResult.DialogResult == EditLoginCredentialsDialogResult.Cancel)
                    {
                        return false;
                    }

                    // With a stored entry, the user's input overwrites it and forces validation so
                    // the new values are saved after success.
                    if (loginCredential != null)
                    {
                        loginCredential.CrmGatewayLoginProperties = dialogResult.LoginCredentials;
                        loginCredentialProperties = loginCredential.CrmGatewayLoginProperties;
                        validationRequired = true;
                    }
                    else
                    {
                        // Without a stored entry, validationRequired is already true, so the
                        // entered credentials are saved once a login succeeds.
                        loginCredentialProperties = dialogResult.LoginCredentials;
                    }
                }
            }

            // After a successful login the old entry is removed and replaced by a new one with the
            // credentials that worked.
            if (validationRequired)
            {
                if (loginCredential != null)
                    CurrentConfiguration?.Settings?.LoginCredentials?.Remove(loginCredential);
                // The CRM system falls back to Unknown when no client is available.
                var newItem = new LoginCredential
                {
                    CrmSystem = CurrentConfiguration?.Client.CrmSystem ?? CrmSystem.Unknown,
                    CrmGatewayLoginProperties = loginCredentialProperties
                };
                if (CurrentConfiguration?.Settings != null)
                {
                    // Creates the credentials list when the settings have none.
                    if (CurrentConfiguration.Settings.LoginCredentials == null)
                        CurrentConfiguration.Settings.LoginCredentials = new LoginCredentialsList();
                    var loginCredentials = CurrentConfiguration.Settings.LoginCredentials;
                    if (loginCredentials != null)
                    {
                        loginCredentials.Add(newItem);
                
                        if (CurrentConfiguration?.Settings != null)
                        {
                            // The settings are saved, together with the per-user settings, right
                            // after the credential is added.
                            CurrentConfiguration.Settings.Save();
                            SavePerUserSettings(CurrentConfiguration.Settings);

                        }
                    }
                }
            }

            // Reached only through a successful login, since a cancel returns false inside the
            // loop.
            return true;
        }

        /// <summary>
        /// Erstellt ein Angebot und/oder ein Projekt auf Grundlage der übergebenen Struktur der Daten aus einem anderen
        /// Drittanbietersystem oder aktualisiert ein vorhandenes Angebot und/oder ein Projekt mit neuen, mit übergebenen Daten.
        /// </summary>
        public ProcessCrmDataImportResultParameters ProcessCrmDataImport(ProcessCrmDataImportParameters inputParameters)
        {
            // Client setup and login run only when no configuration or no client exists; the
            // login's error output is discarded.
            if (CurrentConfiguration == null || CurrentConfiguration?.Client == null)
            {
                SetCrmGatewayClient(inputParameters.CrmSystem);
                Login(GetRequiredLoginCredentialProperties(), out var _);
            }

            // No assignments are passed, so ImportCrmData takes them from the stored configuration
            // settings.
            ImportCrmDataResultParameters result = ImportCrmData(new ImportCrmDataParameters
            {
                CrmData = new CrmData(inputParameters.CrmSystem, inputParameters.Version),
                StartId = inputParameters.StartId,
                StartObjectClassName =
                    inputParameters.StartObjectClassName
            });

            // Only the operation result, project and proposal are passed on; Changes,
            // AfterImportAction and ProposalNeedsInitialisation are not.
            return new ProcessCrmDataImportResultParameters
            {
                OperationResult = result.OperationResult,
                Project = result.Project,
                Proposal = result.Proposal
            };
        }

        /// <summary>
        /// Ruft für eine Partc im Anbietersystem die in Beziehung stehenden zugehörigen Datensätze ab, um die Datenstruktur im Anbietersystem auszuwerten. 
        /// </summary>
        /// <param name="className">Klassenname (Einzahl!).</param>
        /// <param name="id">Id des zu betrachtenden Datensatzes.</param>
        public GetDataModelResult ResolveCrmGatewayStructureItem(string id, string className, string parentFullyQualifiedPropertyName)
        {
            // Searches the CRM data model breadth-first for the node whose path matches, ignoring
            // case. A missing model gives no parent.
            var parent =
                CurrentConfiguration?.CrmGatewayCrmDataModel?.FindInBreadth(item =>
                    item.Value.FullyQualifiedPropertyName.Equals(parentFullyQualifiedPropertyName,
                        StringComparison.InvariantCultureIgnoreCase));

            // Child-relationship nodes are resolved through GetChildRelationships, and the model
            // is not changed in this branch.
            if (parent != null && parent.Value != null && parent.Value.IsChildRelationship)
            {
                GetChildRelationshipsResult result =
                    CurrentClient?.GetChildRelationships(className, parent.Value.ChildNodeClassName, id);

                if (result?.HasErrors == true)
                {
                    // The timestamp is the current time plus the processing time in milliseconds;
                    // a ProcessingTime of 250 gives now plus 250 ms.
                    return new GetDataModelResult(
                        false,
                        DateTime.Now.AddMilliseconds(result.ProcessingTime),
                        result.ErrorMessage);
                }

                // Returns null when the child-relationship call reported no errors or no client
                // was available.
                return null;
            }

            // Any other node, or no parent at all, loads the full data model of the class for this
            // ID; a missing client gives null.
            GetDataModelResult dataModelResult = CurrentClient?.GetDataModel(className, id);

            // Errors are wrapped in a failed result before the model is touched.
            if (dataModelResult?.HasErrors == true)
            {
                return new GetDataModelResult(
                    false,
                    DateTime.Now.AddMilliseconds(dataModelResult.ProcessingTime),
                    dataModelResult.ErrorMessage);
            }
            if (parent?.Value != null)
            {
                // Marks the parent as resolved, writing the "->" marker that ImportCrmData later
                // uses to select assignments under related objects.
                parent.Value.DataValue = $"-> {className}";
                parent.Value.ClassName = className;
                if (dataModelResult != null)
                {
                    // Adds the loaded items in property-name order as children of the parent.
                    dataModelResult.InsertedItems.OrderBy(item => item.PropertyName)
                        .ForEach(item =>
                        {
                            parent.Children.Add(item);
                            // For parent path "Opportunity.Account", class "Account" and item
                            // "Name", this gives "Opportunity.Account.-> Account.Name".
                            item.FullyQualifiedPropertyName =
                                $"{parent.Value.FullyQualifiedPropertyName}.{parent.Value.DataValue}.{item.PropertyName}";
                        });
                }
                // The parent's path is moved aside only after the children's paths have been built
                // from it.
                parent.Value.OriginalFullyQualifiedPropertyName = parent.Value.FullyQualifiedPropertyName;
                // With its path cleared, this node no longer matches a later search by that path.
                parent.Value.FullyQualifiedPropertyName = string.Empty;
            }

            // Returned even when no parent was found, in which case the model is unchanged.
            return dataModelResult;
        }

        /// <summary>
        /// Setzt die Feldinhalte der übgergebenen Objekte im Quellsystem. Rückgegeben wird die List der tatsächlich erfolgreich bearbeiteten Objekte.
        /// </summary>
        public UpdateObjectsResults UpdateObjects(List<CrmObject> objectsToBeUpdated)
        {
            // Passes straight through to the current client; a null CurrentClient throws a
            // NullReferenceException here.
            return CurrentClient.UpdateObjects(objectsToBeUpdated);
        }
    }
}
