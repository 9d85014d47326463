/*
 * Carries the new Project and lazily loads MasterDatabaseProjectDetails from an XML file under the
 * application data folder; the first getter call that finds the file deserializes it and caches
 * the result in a private field.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewProjectIdArgs
{
    /// <summary>
    /// Stays null until the file is found and read; while it is null, each getter call checks the
    /// disk again.
    /// </summary>
    private MasterDatabaseProjectDetails _masterDatabaseProjectDetails;

    public override string ToString()
    {
        var projectStr = Project == null ? "n/a" : Project.ProjectID;
        return $"Project = {projectStr}";
    }

    public Project Project { get; set; } // The new project

    public MasterDatabaseProjectDetails MasterDatabaseProjectDetails
    {
        get
        {
            if (_masterDatabaseProjectDetails == null)
            {
                // The doubled braces are escapes in the interpolated string, so
                // SubstituteSpecialFolder receives ${specialfolder:folder=ApplicationData}/LB.Net.
                var xmlDetailsFileName = Path.Combine($"{PathExtensions.SubstituteSpecialFolder($"${{specialfolder:folder=ApplicationData}}/LB.Net")}",
                                                     TravelModeFileNames.TravelModeProjectDetailsFileName);

                // A missing file makes the getter return null without an exception.
                if (File.Exists(xmlDetailsFileName))
                {
                    var serializer = new XmlSerializer(typeof(MasterDatabaseProjectDetails));

                    using (var reader = XmlReader.Create(xmlDetailsFileName))
                    {
                        _masterDatabaseProjectDetails = (MasterDatabaseProjectDetails)serializer.Deserialize(reader);
                    }
                }
            }

            return _masterDatabaseProjectDetails;
        }
    }
}
