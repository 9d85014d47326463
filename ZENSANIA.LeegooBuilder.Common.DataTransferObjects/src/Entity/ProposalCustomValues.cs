/*
 * Represents one stored value that links a custom definition to a proposal. It keeps the value as
 * a string, together with audit stamps and references to the definition, the proposal and the
 * creating and modifying users. Every setter compares the new value with its backing field and,
 * only on a difference, raises PropertyChanging, stores the value and raises PropertyChanged, in
 * that order. Each foreign-key ID and its matching association object are separate fields that no
 * setter keeps in step.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  /// <summary>
  /// IsReference = true makes DataContract serialization keep object identity, so a value that
  /// points to its definition, whose list points back to the value, is written once rather than
  /// looped over.
  /// </summary>
  [Serializable, GeneratedCode("Devart Entity Developer", "")]
  [SqlTable("KONFIG_BELEG_CUSTOMVALUE")]
  [DataContract(IsReference = true)]
  [ProtoContract]
  public class ProposalCustomValues : ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
  {

    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    private System.Guid _ProposalCustomValueID;
    /// <summary>
    /// Both foreign keys are non-nullable Guids, so a value carries a definition ID and a proposal
    /// ID even while Proposal and ProposalCustomDefinition are null.
    /// </summary>
    private System.Guid _ProposalCustomDefinitionID;
    private System.Guid _InternalProposalID;
    private string _StringValue;
    private DateTime? _CreateDate;
    private DateTime? _ModifyDate;
    private System.Guid? _CreatorID;
    private System.Guid? _ModifierID;

    private Proposal _Proposal;
    private ProposalCustomDefinitions _ProposalCustomDefinition;

    private LBUser _Creator;
    private LBUser _Modifier;

    /// <summary>
    /// Leaves every reference and nullable field null; unlike ProposalCustomDefinitions, there is
    /// no collection to prepare.
    /// </summary>
    public ProposalCustomValues()
    {
    }

    /// <summary>
    /// ProtoMember tags here run from 501 to 508 for columns and from 5009 to 5012 for
    /// associations. Tags are scoped to this type, and changing one breaks reading protobuf data
    /// written with the old number.
    /// </summary>
    [SqlColumn("KONFIG_BELEG_CUSTOMVALUE_ID")]
    [ProtoMember(501)]
    [Key]
    [Required]
    [DataMember]
    public virtual Guid ProposalCustomValueID
    {
      get { return _ProposalCustomValueID; }
      set
      {
        if (_ProposalCustomValueID != value)
        {
          this.SendPropertyChanging("ProposalCustomValueID");
          _ProposalCustomValueID = value;
          this.SendPropertyChanged("ProposalCustomValueID");
        }
      }
    }

    [SqlColumn("KONFIG_BELEG_CUSTOMDEFINITION_ID")]
    [ProtoMember(502)]
    [Required]
    [DataMember]
    public virtual Guid ProposalCustomDefinitionID
    {
      get { return _ProposalCustomDefinitionID; }
      set
      {
        if (_ProposalCustomDefinitionID != value)
        {
          this.SendPropertyChanging("ProposalCustomDefinitionID");
          _ProposalCustomDefinitionID = value;
          this.SendPropertyChanged("ProposalCustomDefinitionID");
        }
      }
    }

    [SqlColumn("KONFIG_BELEG_ID")]
    [ProtoMember(503)]
    [Required]
    [DataMember]
    public virtual Guid InternalProposalID
    {
      get { return _InternalProposalID; }
      set
      {
        if (_InternalProposalID != value)
        {
          this.SendPropertyChanging("InternalProposalID");
          _InternalProposalID = value;
          this.SendPropertyChanged("InternalProposalID");
        }
      }
    }

    /// <summary>
    /// No StringLength is declared, so annotation validation sets no upper bound; the text is
    /// stored as given, whatever CustomDataType its definition names.
    /// </summary>
    [SqlColumn("CUSTOM_VALUE")]
    [ProtoMember(504)]
    [DataMember]
    public virtual string StringValue
    {
      get { return _StringValue; }
      set
      {
        // String != compares contents, so reassigning equal text raises no events.
        if (_StringValue != value)
        {
          this.SendPropertyChanging("StringValue");
          _StringValue = value;
          this.SendPropertyChanged("StringValue");
        }
      }
    }

    /// <summary>
    /// The audit dates and user IDs are plain data; nothing in this class stamps them when other
    /// properties change.
    /// </summary>
    [SqlColumn("REC_DATE")]
    [ProtoMember(505)]
    [DataMember]
    public virtual DateTime? CreateDate
    {
      get { return _CreateDate; }
      set
      {
        if (_CreateDate != value)
        {
          this.SendPropertyChanging("CreateDate");
          _CreateDate = value;
          this.SendPropertyChanged("CreateDate");
        }
      }
    }

    [SqlColumn("CHG_DATE")]
    [ProtoMember(506)]
    [DataMember]
    public virtual DateTime? ModifyDate
    {
      get { return _ModifyDate; }
      set
      {
        if (_ModifyDate != value)
        {
          this.SendPropertyChanging("ModifyDate");
          _ModifyDate = value;
          this.SendPropertyChanged("ModifyDate");
        }
      }
    }

    [SqlColumn("REC_USER")]
    [ProtoMember(507)]
    [DataMember]
    public virtual Guid? CreatorID
    {
      get { return _CreatorID; }
      set
      {
        if (_CreatorID != value)
        {
          this.SendPropertyChanging("CreatorID");
          _CreatorID = value;
          this.SendPropertyChanged("CreatorID");
        }
      }
    }

    [SqlColumn("CHG_USER")]
    [ProtoMember(508)]
    [DataMember]
    public virtual Guid? ModifierID
    {
      get { return _ModifierID; }
      set
      {
        if (_ModifierID != value)
        {
          this.SendPropertyChanging("ModifierID");
          _ModifierID = value;
          this.SendPropertyChanged("ModifierID");
        }
      }
    }

    #region Associations

    /// <summary>
    /// Association on Proposal [Proposal.InternalProposalID, ProposalCustomValue.InternalProposalID, 1..1]
    /// </summary>
    [ProtoMember(5009)]
    [DataMember]
    public virtual Proposal Proposal
    {
      get { return _Proposal; }
      set
      {
        // Setting Proposal leaves InternalProposalID as it was, and setting InternalProposalID
        // leaves Proposal alone; callers must keep the pair matching themselves.
        if (_Proposal != value)
        {
          this.SendPropertyChanging("Proposal");
          _Proposal = value;
          this.SendPropertyChanged("Proposal");
        }
      }
    }

    /// <summary>
    /// Association on ProposalCustomDefinition [ProposalCustomDefinitions.ProposalCustomDefinitionID, ProposalCustomValue.ProposalCustomDefinitionID, 1..1]
    /// </summary>
    [ProtoMember(5010)]
    [DataMember]
    public virtual ProposalCustomDefinitions ProposalCustomDefinition
    {
      get { return _ProposalCustomDefinition; }
      set
      {
        // The same holds for the definition pair. ProposalCustomDefinitionID is not taken from
        // this object, and assigning it does not add this value to the definition's
        // ProposalCustomValues list.
        if (_ProposalCustomDefinition != value)
        {
          this.SendPropertyChanging("ProposalCustomDefinition");
          _ProposalCustomDefinition = value;
          this.SendPropertyChanged("ProposalCustomDefinition");
        }
      }
    }

    /// <summary>
    /// Association on Creator [Creator.LoginID, Creator.LoginID, 0..1]
    /// </summary>
    [ProtoMember(5011)]
    [DataMember]
    public virtual LBUser Creator
    {
      get { return _Creator; }
      set
      {
        // != on LBUser falls back to reference identity unless LBUser defines its own operator, so
        // a distinct but equal user object still triggers both events.
        if (_Creator != value)
        {
          this.SendPropertyChanging("Creator");
          _Creator = value;
          this.SendPropertyChanged("Creator");
        }
      }
    }

    /// <summary>
    /// Association on Modifier [Modifier.LoginID, Modifier.LoginID, 0..1]
    /// </summary>
    [ProtoMember(5012)]
    [DataMember]
    public virtual LBUser Modifier
    {
      get { return _Modifier; }
      set
      {
        if (_Modifier != value)
        {
          this.SendPropertyChanging("Modifier");
          _Modifier = value;
          this.SendPropertyChanged("Modifier");
        }
      }
    }

    #endregion Associations

    #region PropertyChanging/PropertyChanged events

    public virtual event PropertyChangingEventHandler PropertyChanging;
    public virtual event PropertyChangedEventHandler PropertyChanged;

    protected virtual void SendPropertyChanging()
    {
      if ((PropertyChanging != null))
      {
        PropertyChanging(this, emptyChangingEventArgs);
      }
    }

    protected virtual void SendPropertyChanging(string propertyName)
    {
      // Without subscribers the event field is null and the call returns without doing anything.
      if ((PropertyChanging != null))
      {
        PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }

    protected virtual void SendPropertyChanged(String propertyName)
    {
      if ((PropertyChanged != null))
      {
        // Raised after the field is stored, so handlers see the new value; the literal name must
        // stay equal to the property name, because listeners match on that string.
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
