/*
 * Holds a list of project history entries and turns it into one Base64 string and back. Each entry
 * serializes itself as three fields joined by U+000E; the collection joins the entries with
 * U+000F, encodes the text as UTF-8 and Base64-encodes the bytes. Reading reverses these steps and
 * rebuilds each entry through its string constructor, discarding the whole list if any part is
 * malformed. ProjectHistoryEntryEf and ProjectHistoryEf repeat the same format for entries built
 * from the entity Project type.
 */
using System.Collections.ObjectModel;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class ProjectHistory : ObservableCollection<ProjectHistoryEntry>
    {
        /// <summary>
        /// U+000F separates entries and differs from the U+000E field separator inside an entry, so
        /// splitting on one never cuts through the other.
        /// </summary>
        private readonly char Separator = Convert.ToChar('\u000F'.ToString()); //\u000F

        public string SerializeToString()
        {
            StringBuilder stringBuilder = new();

            foreach (ProjectHistoryEntry entry in this)
            {
                stringBuilder.Append(entry.SerializeToString());
                // Puts the separator only between entries, so three entries give entry, U+000F,
                // entry, U+000F, entry with nothing trailing; an empty collection yields an empty
                // string and thus an empty Base64 result.
                if (entry != this.Last())
                {
                    stringBuilder.Append(Separator);
                }
            }

            string serializedData = stringBuilder.ToString();

            return  Convert.ToBase64String(Encoding.UTF8.GetBytes(serializedData));
        }

        public void DeserializeFromString(string data)
        {
            // Cleared first so old and new entries never mix, and a null or empty string leaves
            // the collection empty.
            Clear();

            if(string.IsNullOrEmpty(data))
            {
                return;
            }

            try
            {
                byte[] base64 = Convert.FromBase64String(data);

                string serializedData = Encoding.UTF8.GetString(base64);

                // Empty pieces, such as those from a doubled or trailing separator, are dropped
                // rather than parsed as entries.
                List<string> entries = serializedData.Split(Separator)
                        .Where(item => !string.IsNullOrEmpty(item))
                        .ToList();

                foreach (string entry in entries)
                {
                    Add(new ProjectHistoryEntry(entry));
                }
            }
            catch (Exception ex) when (ex is FormatException or IndexOutOfRangeException)
            {
                // Bad Base64 or a bad Guid throws FormatException, and an entry with fewer than
                // three fields throws IndexOutOfRangeException; either one discards every entry
                // already added, while other exception types still propagate.
                Clear();
            }
        }
    }


    // EF History

    public class ProjectHistoryEntryEf
    {
        private readonly char Separator = Convert.ToChar('\u000E'.ToString()); //\u000E

        /// <summary>
        /// From EF object.
        /// </summary>
        /// <param name="projectInfo"></param>
        /// <param name="context"></param>
        public ProjectHistoryEntryEf(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project projectInfo, ProjectHistoryContext context)
        {
            InternalProjectId = projectInfo.InternalProjectID;
            // Description becomes ProjectID, two spaces, then the description; U+000E is replaced
            // so the serialized entry keeps exactly three fields, then every space becomes U+00A0.
            // For example, "P-1" and "Main hall" give P-1, two U+00A0, Main, U+00A0, hall.
            Description = projectInfo.ProjectID + "  " + projectInfo.Description;
            Description = Description.Replace(Separator, ' ');
            Description = Description.Replace(' ', '\xA0'); // Actually "&nbsp;" in rtf
            Context = context;
        }

        /// <summary>
        /// From Serialized string.
        /// </summary>
        /// <param name="serializedEntry"></param>
        public ProjectHistoryEntryEf(string serializedEntry)
        {
            // Just in case, normally set already at declaration
            Separator = Convert.ToChar('\u000E'.ToString()); //\u000E

            // Expects at least three U+000E-separated fields and ignores any extra ones; a context
            // that does not parse as ProjectHistoryContext falls back to None.
            string[] entryMembers = serializedEntry.Split(Separator);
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
            // The enum is written by name, which Enum.TryParse in the string constructor reads
            // back.
            return $"{InternalProjectId}{Separator}{Description}{Separator}{Context}";
        }


        public string GlyphItemPath
        {
            get
            {
                // Only ProjectEditor entries get the project icon; all others get the blank image.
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


    public class ProjectHistoryEf : ObservableCollection<ProjectHistoryEntryEf>
    {
        private readonly char Separator = Convert.ToChar('\u000F'.ToString()); //\u000F

        public string SerializeToString()
        {
            StringBuilder stringBuilder = new();

            foreach (ProjectHistoryEntryEf entry in this)
            {
                stringBuilder.Append(entry.SerializeToString());
                if (entry != this.Last())
                {
                    stringBuilder.Append(Separator);
                }
            }

            string serializedData = stringBuilder.ToString();

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(serializedData));
        }

        public void DeserializeFromString(string data)
        {
            Clear();

            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            try
            {
                byte[] base64 = Convert.FromBase64String(data);

                string serializedData = Encoding.UTF8.GetString(base64);

                List<string> entries = serializedData.Split(Separator)
                        .Where(item => !string.IsNullOrEmpty(item))
                        .ToList();

                foreach (string entry in entries)
                {
                    Add(new ProjectHistoryEntryEf(entry));
                }
            }
            catch (Exception ex) when (ex is FormatException or IndexOutOfRangeException)
            {
                Clear();
            }
        }
    }
}
