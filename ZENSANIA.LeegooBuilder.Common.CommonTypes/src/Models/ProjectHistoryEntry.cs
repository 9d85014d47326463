/*
 * Represents one project history entry, built either from a Project or a ProjectInfo plus a
 * context, or from its own serialized string. The Description combines ProjectID with the
 * project's description, with U+000E removed and spaces turned into U+00A0. This lets
 * SerializeToString join id, description and context with U+000E, and lets the string constructor
 * split them back into exactly three fields.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity; // For Project class

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class ProjectHistoryEntry
    {
        private readonly char Separator = Convert.ToChar('\u000E'.ToString()); //\u000E

        /// <summary>
        /// From native object.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="context"></param>
        public ProjectHistoryEntry(Project project, ProjectHistoryContext context)
        {
            InternalProjectId = project.InternalProjectID;
            Description = project.ProjectID + "  " + project.Description;
            Description = Description.Replace(Separator, ' ');
            Description = Description.Replace(' ', '\xA0'); // Actually "&nbsp;" in rtf
            Context = context;
        }

        /// <summary>
        /// Same text shaping as the Project constructor, with the fields taken from a ProjectInfo.
        /// </summary>
        public ProjectHistoryEntry(ProjectInfo projectInfo, ProjectHistoryContext context)
        {
            InternalProjectId = projectInfo.InternalProjectID;
            Description = projectInfo.ProjectID + "  " + projectInfo.Description;
            Description = Description.Replace(Separator, ' ');
            Description = Description.Replace(' ', '\xA0'); // Actually "&nbsp;" in rtf
            Context = context;
        }
        /// <summary>
        /// From Serialized string.
        /// </summary>
        /// <param name="serializedEntry"></param>
        public ProjectHistoryEntry(string serializedEntry)
        {
            // Just in case, normally set already at declaration
            Separator = Convert.ToChar('\u000E'.ToString()); //\u000E

            string[] entryMembers = serializedEntry.Split(Separator);
            // Guid.Parse throws FormatException on a bad id and fewer than three fields throw
            // IndexOutOfRangeException, both caught by ProjectHistory.DeserializeFromString; an
            // unknown context name becomes None.
            InternalProjectId = Guid.Parse(entryMembers[0]);
            Description = entryMembers[1];
            Context = Enum.TryParse(entryMembers[2], out ProjectHistoryContext historyContext)
                ? historyContext
                : ProjectHistoryContext.None;
        }

        public Guid InternalProjectId { get; }

        public string Description { get; }

        public ProjectHistoryContext Context { get; }

        public string SerializeToString()
        {
            return $"{InternalProjectId}{Separator}{Description}{Separator}{Context}";
        }


        public string GlyphItemPath
        {
            get
            {
                // ProjectEditor gets the project icon; every other context gets a blank
                // placeholder image.
                if (Context == ProjectHistoryContext.ProjectEditor)
                {
                    return "/Images/Icons/Project_32x32.png";
                }
                else
                {
                    return "/Images/Icons/Dummy_16x16.png"; // Just a tiny blank, for space
                }
            }
        }
    }
}
