/*
 * Describes an edit mask for proposal IDs together with the start position and length of a main
 * part and of an appendix part.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class EditableProposalIdDefinition
{
    /// <summary>
    /// Stores the five values as given, with no check against each other or the mask length; the
    /// main part properties keep the Propsal spelling.
    /// </summary>
    public EditableProposalIdDefinition(string editMask, int mainPartStartPosition, int mainPartLength, int appendixPartStartPosition, int appendixPartLength)
    {
        EditMask = editMask;
        PropsalIdMainPartStartPosition = mainPartStartPosition;
        PropsalIdMainPartLength = mainPartLength;

        ProposalIdAppendixPartStartPosition = appendixPartStartPosition;
        ProposalIdAppendixPartLength = appendixPartLength;
    }

    public string EditMask { get; set; }

    public int PropsalIdMainPartStartPosition { get; set; }

    public int PropsalIdMainPartLength { get; set; }

    public int ProposalIdAppendixPartStartPosition { get; set; }

    public int ProposalIdAppendixPartLength { get; set; }
}
