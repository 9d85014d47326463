/*
 * Data contract describing a template, with change notice for bound views. Setting Description,
 * FileType, FileName, Category or CategoryParent stores the value and raises PropertyChanged with
 * that property's name, even when the value is unchanged. TemplateId and Image raise nothing, and
 * CategoryParent and Image are not data members, so contract serialization leaves them out.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

[DataContract]
public class TemplateInfo : INotifyPropertyChanged
{
    private String description;
    private String fileType;
    private String fileName;
    private Guid? category;
    /// <summary>
    /// Backing fields for the notifying properties; each setter writes its field before raising the
    /// event, so handlers read the new value.
    /// </summary>
    private Guid? _categoryParent;

    [DataMember]
    public Guid TemplateId { get; set; }

    [DataMember]
    public String Description
    {
        get
        {
            return this.description;
        }
        set
        {
            this.description = value;
            SendPropertyChanged();
        }
    }

    [DataMember]
    public String FileType
    {
        get
        {
            return this.fileType;
        }
        set
        {
            this.fileType = value;
            SendPropertyChanged();
        }
    }

    [DataMember]
    public String FileName
    {
        get
        {
            return this.fileName;
        }
        set
        {
            this.fileName = value;
            SendPropertyChanged();
        }
    }

    [DataMember]
    public Guid? Category
    {
        get
        {
            return this.category;
        }
        set
        {
            this.category = value;
            SendPropertyChanged();
        }
    }

    public Guid? CategoryParent
    {
        get
        {
            return this._categoryParent;
        }
        set
        {
            this._categoryParent = value;
            SendPropertyChanged();
        }
    }

    public Byte[] Image { get; set; }

    #region INotifyPropertyChanged Members
    public event PropertyChangedEventHandler PropertyChanged
    {
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }

    /// <summary>
    /// CallerMemberName fills in the calling property's name, so a setter passes nothing; with no
    /// subscribers it does nothing.
    /// </summary>
    protected virtual void SendPropertyChanged([CallerMemberName] string propertyName = null)
    {
        if (_propertyChanged != null)
            _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    private event PropertyChangedEventHandler _propertyChanged;
    #endregion
}
