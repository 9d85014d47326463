/*
 * Carries a raw byte array keyed by a proposal's internal ID, with the same compare-then-notify
 * setters as the other entities but without audit fields or associations.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  [Serializable, GeneratedCode("Devart Entity Developer", "")]
  [SqlTable("KONFIG_BELEG")]
  [DataContract(IsReference = true)]
  [ProtoContract]
  public class ProposalData : INotifyPropertyChanging, INotifyPropertyChanged
  {

    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    /// <summary>
    /// Routes through the Bytes setter; no handler can have subscribed during construction, so no
    /// event is raised here.
    /// </summary>
    public ProposalData(byte[] bytes)
    {
      Bytes = bytes;
    }

    public ProposalData()
    {
    }

    private System.Guid _InternalProposalID;
    private byte[] _Bytes;

    #region Properties

    /// <summary>
    /// ProtoMember tags 501 and 502 identify the two fields in protobuf data and must not change
    /// once data has been written.
    /// </summary>
    [SqlColumn("KONFIG_BELEG_ID")]
    [ProtoMember(501)]
    [Key]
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

    [SqlColumn("DOCUMENT_DATA")]
    [ProtoMember(502)]
    [DataMember]
    public virtual byte[] Bytes
    {
      get { return _Bytes; }
      set
      {
        // Arrays are compared by reference. Assigning a different array with identical bytes
        // raises both events, while editing the current array in place raises none, so replace the
        // array to notify listeners.
        if (_Bytes != value)
        {
          this.SendPropertyChanging("Bytes");
          _Bytes = value;
          this.SendPropertyChanged("Bytes");
        }
      }
    }

    #endregion Properties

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
      // Does nothing when no handler is attached.
      if ((PropertyChanging != null))
      {
        PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }

    protected virtual void SendPropertyChanged(String propertyName)
    {
      if ((PropertyChanged != null))
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
