/*
 * Carries the destination project, source proposal and creation mode for a new proposal ID, and
 * lazily loads MasterDatabaseProposalDetails from an XML file in the application data folder,
 * caching the first result that the file yields.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewProposalIdArgs
{
    /// <summary>
    /// Remains null until the file exists and is read, so a getter call made before the file
    /// appears tries again and returns null meanwhile.
    /// </summary>
    private MasterDatabaseProposalDetails _masterDatabaseProposalDetails;

    public override string ToString()
    {
        var projectStr = DestinationProject == null ? "n/a" : DestinationProject.ProjectID;
        // Unlike the project, the proposal is summarized by its own ToString rather than by an ID
        // property.
        var proposalStr = SourceProposal == null ? "n/a" : SourceProposal.ToString();
        // Enum.GetName returns null for a value not defined in NewProposalCreationMode, which the
        // interpolation prints as empty text.
        var creationModeStr = System.Enum.GetName(typeof(NewProposalCreationMode), CreationMode);
        return $"Project = {projectStr}, " +
               $"Proposal = {proposalStr}, " +
               $"CreationMode = {creationModeStr}";
    }

    public NewProposalCreationMode CreationMode { get; set; }

    public Project DestinationProject { get; set; } // The project, where the new proposal id should be created
    public Proposal SourceProposal { get; set; } // The source proposal

    public MasterDatabaseProposalDetails MasterDatabaseProposalDetails
    {
        get
        {
            if (_masterDatabaseProposalDetails == null)
            {
                // With the escaped braces, SubstituteSpecialFolder receives
                // ${specialfolder:folder=ApplicationData}/LB.Net.
                var xmlDetailsFileName = Path.Combine($"{PathExtensions.SubstituteSpecialFolder($"${{specialfolder:folder=ApplicationData}}/LB.Net")}",
                                                     TravelModeFileNames.TravelModeProposalDetailsFileName);

                if (File.Exists(xmlDetailsFileName))
                {
                    var serializer = new XmlSerializer(typeof(MasterDatabaseProposalDetails));

                    using (var reader = XmlReader.Create(xmlDetailsFileName))
                    {
                        _masterDatabaseProposalDetails = (MasterDatabaseProposalDetails)serializer.Deserialize(reader);
                    }
                }
            }

            return _masterDatabaseProposalDetails;
        }
    }
}
