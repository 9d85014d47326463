/*
 * Publishes seven long-text events, each raised by a matching On… method that passes its own
 * nested argument class. The events are declared as plain EventHandler, so a subscriber receives
 * EventArgs and must cast it to the matching type, for example DeleteLongtextEventArgs for
 * DeleteLongtextEvent. Each raiser checks for subscribers first, so raising an event with none
 * attached does nothing. Every argument property is a DataMember and is filled through its class's
 * constructor.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

public class LongtextPropertiesEventHandlerClass
{
    public event EventHandler DeleteLongtextEvent;
    /// <summary>
    /// Raises the event with this instance as sender; every On… method below follows the same
    /// check-then-invoke shape.
    /// </summary>
    public void OnDeleteLongtextEvent(DeleteLongtextEventArgs e)
    {
        if (DeleteLongtextEvent != null)
        {
            DeleteLongtextEvent(this, e);
        }
    }

    /// <summary>
    /// Handlers receive a ChangeAttributeViewEventArgs that tells whether the attribute view is
    /// checked.
    /// </summary>
    public event EventHandler ChangeAttributeViewEvent;
    public void OnChangeAttributeViewEvent(ChangeAttributeViewEventArgs e)
    {
        if (ChangeAttributeViewEvent != null)
        {
            ChangeAttributeViewEvent(this, e);
        }
    }

    public event EventHandler SetLongtextOkEvent;
    public void OnSetLongtextOkEvent(SetLongtextOkEventArgs e)
    {
        if (SetLongtextOkEvent != null)
        {
            SetLongtextOkEvent(this, e);
        }
    }

    /// <summary>
    /// Raised with GetLongtextEventArgs, which identify the text as SetLongtextOkEventArgs do and
    /// add a reference-text status.
    /// </summary>
    public event EventHandler GetLongtextEvent;
    public void OnGetLongtextEvent(GetLongtextEventArgs e)
    {
        if (GetLongtextEvent != null)
        {
            GetLongtextEvent(this, e);
        }
    }

    public event EventHandler SaveLongtextEvent;
    public void OnSaveLongtextEvent(SaveLongtextEventArgs e)
    {
        if (SaveLongtextEvent != null)
        {
            SaveLongtextEvent(this, e);
        }
    }

    public event EventHandler ChangedLongtextPropertiesEvent;
    public void OnChangedLongtextPropertiesEvent(LongtextPropertiesEventArgs e)
    {
        if (ChangedLongtextPropertiesEvent != null)
        {
            ChangedLongtextPropertiesEvent(this, e);
        }
    }

    /// <summary>
    /// Unlike LongtextPropertiesEventArgs, the arguments of this event also carry the component ID,
    /// the current profile and a reference-text flag.
    /// </summary>
    public event EventHandler ChangedLongtextInformationPropertiesEvent;
    public void OnChangedLongtextInformationPropertiesEvent(LongtextInformationPropertiesEventArgs e)
    {
        if (ChangedLongtextInformationPropertiesEvent != null)
        {
            ChangedLongtextInformationPropertiesEvent(this, e);
        }
    }

    [DataContract]
    public class DeleteLongtextEventArgs : EventArgs
    {
        /// <summary>
        /// Typed as object, so a DataContract serializer can write it only when the runtime type is
        /// known to the serializer, for example through known types.
        /// </summary>
        [DataMember]
        public object LongTextDocument { get; set; }

        [DataMember]
        public int LongTextType { get; set; }

        public DeleteLongtextEventArgs(object longTextDocument, int longTextType)
        {
            this.LongTextDocument = longTextDocument;
            this.LongTextType = longTextType;
        }
    }
    [DataContract]
    public class ChangeAttributeViewEventArgs : EventArgs
    {
        [DataMember]
        public bool AttributeViewChecked { get; set; }
        public ChangeAttributeViewEventArgs(bool attributeViewChecked)
        {
            this.AttributeViewChecked = attributeViewChecked;
        }
    }
    /// <summary>
    /// Identifies the accepted long text by component element ID, text element type, language and
    /// long-text type.
    /// </summary>
    [DataContract]
    public class SetLongtextOkEventArgs : EventArgs
    {
        [DataMember]
        public Guid ComponentElementID { get; set; }

        [DataMember]
        public int TextElementType { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int LongTextType { get; set; }

        public SetLongtextOkEventArgs(Guid componentElementID, int textElementType, string language, int longTextType)
        {
            this.ComponentElementID = componentElementID;
            this.TextElementType = textElementType;
            this.Language = language;
            this.LongTextType = longTextType;
        }
    }
    [DataContract]
    public class GetLongtextEventArgs : EventArgs
    {
        [DataMember]
        public Guid ComponentElementID { get; set; }

        [DataMember]
        public int TextElementType { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int LongTextType { get; set; }


        /// <summary>
        /// Long-Text mit Referenz-Text-Verhältniss.
        /// </summary>
        [DataMember]
        public int ReferenceTextStatus { get; set; }

        public GetLongtextEventArgs(Guid componentElementID, int textElementType, string language, int longTextType, int referenceTextStatus)
        {
            this.ComponentElementID = componentElementID;
            this.TextElementType = textElementType;
            this.Language = language;
            this.LongTextType = longTextType;
            this.ReferenceTextStatus = referenceTextStatus;
        }
    }
    /// <summary>
    /// Pairs the long text, held as an object, with its type code; like LongTextDocument, the
    /// object needs a known runtime type to be serialized.
    /// </summary>
    [DataContract]
    public class SaveLongtextEventArgs : EventArgs
    {
        [DataMember]
        public object LongText { get; set; }

        [DataMember]
        public int LongTextType { get; set; }

        public SaveLongtextEventArgs(object longText, int longTextType)
        {
            this.LongText = longText;
            this.LongTextType = longTextType;
        }
    }

    [DataContract]
    public class LongtextPropertiesEventArgs : EventArgs
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int TextElementType { get; set; }

        public LongtextPropertiesEventArgs(string language, int textElementType)
        {
            this.Language = language;
            this.TextElementType = textElementType;
        }
    }

    [DataContract]
    public class LongtextInformationPropertiesEventArgs : EventArgs
    {
        [DataMember]
        public Guid ComponentID { get; set; }

        [DataMember]
        public string CurrentProfile { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public bool Referenztext { get; set; }

        [DataMember]
        public int TextElementType { get; set; }
        public LongtextInformationPropertiesEventArgs(Guid componentID, string currentProfile, string language, int textElementType, bool referenztext)
        {
            this.ComponentID = componentID;
            this.CurrentProfile = currentProfile;
            this.Language = language;
            this.TextElementType = textElementType;
            this.Referenztext = referenztext;
        }
    }

    /// <summary>
    /// The flag values 0, 1 and 2 can be combined, for example HasReferenceText | IsReferenceText =
    /// 3. NoReferenceText is zero, so HasFlag reports it as set for every value.
    /// </summary>
    public static class ReferenceTextStatusEnums
    {
        /// <summary>
        /// Long-Text mit Referenz-Text-Verhältniss.
        /// </summary>
        [Flags]
        public enum ReferenceTextStatus
        {
            /// <summary>
            /// Long-Text bez -> Referenz-Text: Kein Long-Text liegt vor, an dem der Referenz-Text geknüpft wäre.
            /// </summary>
            NoReferenceText = 0,
            /// <summary>
            /// Long-Text mit Referenz-Text: Referenz-Text.
            /// </summary>
            HasReferenceText = 1,
            /// <summary>
            /// Long-Text ohne Referenz-Text: Der Text selbst ist der Referenz-Text, dabei ist ReferenzID gleich die ComponentID.
            /// </summary>
            IsReferenceText = 2,
        }
    }
}

/// <summary>
/// A top-level holder, not nested in LongtextPropertiesEventHandlerClass, that identifies a long
/// text by component Guid, language, element type and profile plus its reference-text link. It
/// carries no DataContract attributes.
/// </summary>
public class LongtextInformationStringParameterClass
{
    public Guid ComponentId { get; set; }

    public string Language { get; set; }

    public int TextElementType { get; set; }

    public string Profile { get; set; }

    public bool IsReferenztext { get; set; }

    public Guid ReferenzID { get; set; }

}
