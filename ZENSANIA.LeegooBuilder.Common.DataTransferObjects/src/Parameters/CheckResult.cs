using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [Serializable]
    [DataContract(IsReference = true)]
    [ProtoContract]
    public class CheckResultMessage
    {
        /// <summary>
        /// Text starts as empty, not null, so ToString and callers can use it without a check.
        /// </summary>
        public CheckResultMessage()
        {
            Text = string.Empty;
        }

        /// <summary>
        /// Text der Nachricht
        /// </summary>
        [ProtoMember(1)]
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Typ der Nachricht: Information, Warnung, Fehler, ...
        /// </summary>
        [ProtoMember(2)]
        [DataMember]
        public CheckResultType Type { get; set; }

        public CheckResultMessage(CheckResultType type, string text)
        {
            Type = type;
            Text = text;
        }

        public override string ToString()
        {
            // This gives e.g. "Warning: value missing".
            return string.Format("{0}: {1}", Type, Text);
        }
    }

    /// <summary>
    /// Successful and HasWarnings are worked out from Messages and are never sent; only the
    /// messages travel.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [ProtoContract]
    public class CheckResult
    {
        /// <summary>
        /// Zusätzliche Informationen zur Fehlermeldung
        /// </summary>
        [ProtoMember(1)]
        [DataMember]
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// Gibt zurück, ob es Warnungen im Ergebnis gibt.
        /// </summary>
        [ProtoIgnore]
        [IgnoreDataMember]
        public bool HasWarnings => Messages?.Any(m => m.Type == CheckResultType.Warning) ?? false;

        /// <summary>
        /// Liste der Meldungen, die vom Check zurückgegeben wurden.
        /// </summary>
        [ProtoMember(2)]
        [DataMember]
        public List<CheckResultMessage> Messages { get; set; }
        
        /// <summary>
        /// Name der Prüfung
        /// </summary>
        [ProtoMember(3)]
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Guid des Objekte, das im Fehler angezeigt wird / betroffen ist
        /// </summary>
        [ProtoMember(4)]
        [DataMember]
        public Guid? RelatedObjectGuid { get; set; }

        /// <summary>
        /// Typ des Objektes, das im Fehler angezeigt wird / betroffen ist
        /// </summary>
        [ProtoMember(5)]
        [DataMember]
        public RelatedObjectType? RelatedObjectType { get; set; }

        /// <summary>
        /// Gibt an, dass alle Checks durchlaufen wurden / Status des Checks
        /// </summary>
        [ProtoIgnore]
        [IgnoreDataMember]
        public bool Successful
        {
            get
            {
                // A null or empty list counts as success; only a message of type Error makes the
                // check fail.
                if (Messages != null)
                    return Messages.All(m => m.Type != CheckResultType.Error);
                else
                    return true;
            }
        }

        /// <summary>
        /// Obiger Sucess-Status, der besser von user ausgewertet werden kann (mehr Semantik)
        /// </summary>
        /// <remarks>
        /// Nullabel, damit sichergestellt ist, dass es Unterscheidung zu WF-CheckResults gibt.
        /// Verwendung z.B. in GridController::Regenerateg(), um Anzeige des Nachrichtenpanels
        /// zu öffnen.
        /// Achtung: Für jeden neuen Check muss der SuccessStatus manuel gesetzt werden.
        /// </remarks>
        [ProtoMember(6)]
        [DataMember]
        public CheckResultStatus? Status { get; set; }

        /// <summary>
        /// The list is created here so messages can be added at once.
        /// </summary>
        public CheckResult()
        {
            Name = string.Empty;
            Messages = new List<CheckResultMessage>();
        }
    }
}
