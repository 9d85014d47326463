/*
 * Data contract summarizing a proposal for transfer and display. Only members marked DataMember
 * travel in contract serialization, so IsFavorite, ProposalType, the status values, IncoTerms,
 * BusinessField and InstallationCountry are lost across it. Property-change notice is raised only
 * through SendPropertyChanged; the auto-properties here do not call it.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

[DataContract]
public class ProposalInfo : INotifyPropertyChanged
{
    public override string ToString()
    {
        // Falls back from Description to ProposalID to an empty string, so it never returns null.
        return Description ?? ProposalID ?? "";
    }

    [DataMember]
    public Guid InternalProposalID { get; set; }

    [DataMember]
    public Guid? InternalProjectId { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public string ProposalID { get; set; }

    [DataMember]
    public int StatusFixed { get; set; }

    [DataMember]
    public Boolean IsLockedByUser { get; set; }

    public Boolean IsFavorite { get; set; }

    public int? ProposalType { get; set; }

    public int? StatusBA { get; set; }

    public int? StatusGK { get; set; }

    public Int32? IncoTerms { get; set; }

    public int? BusinessField { get; set; }

    public int? InstallationCountry { get; set; }

    [DataMember]
    public Dictionary<string, string> ProposalPropertyAndValueList { get; set; }

    [DataMember]
    public Dictionary<string, string> PropertyFieldTypeList { get; set; }

    public event PropertyChangedEventHandler PropertyChanged
    {
        // The public event forwards subscribers to a private event that SendPropertyChanged
        // raises.
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;

    protected virtual void SendPropertyChanged(String propertyName)
    {
        if (_propertyChanged != null)
            this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}
