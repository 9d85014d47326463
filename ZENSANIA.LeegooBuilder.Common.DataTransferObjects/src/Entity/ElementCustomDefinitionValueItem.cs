using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("STAMM_BASE_CUSTOMVALUE")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class ElementCustomDefinitionValueItem : IElementCustomDefinitionValueItem, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
    
        #region Properties
    
        private Guid _ElementCustomValuesItemID;
    	/// <summary>
    	/// ID des Elements in der gerufenen DB
    	/// Primary key of the concrete custom field value
    	/// </summary>
        [SqlColumn("STAMM_BASE_CUSTOMVALUE_ID")]
        [DataMember]
        [Key]
        [ProtoMember(501)]
        [Required]
        public virtual Guid ElementCustomValuesItemID
        {
            get
            {
                return _ElementCustomValuesItemID;
            }
            set
            {
            	if (_ElementCustomValuesItemID != value)
           		{
                    SendPropertyChanging("ElementCustomValuesItemID");
                    _ElementCustomValuesItemID = value;
                    SendPropertyChanged("ElementCustomValuesItemID");
            	}
            }
        }

        private Guid _ElementCustomDefinitionID;
    	/// <summary>
    	/// Reference to the concrete custom field
    	/// </summary>
        [SqlColumn("STAMM_BASE_CUSTOMDEFINITION_ID")]
        [DataMember]
        [ProtoMember(502)]
        [Required]
        public virtual Guid ElementCustomDefinitionID
        {
            get
            {
                return _ElementCustomDefinitionID;
            }
            set
            {
            	if (_ElementCustomDefinitionID != value)
           		{
                    SendPropertyChanging("ElementCustomDefinitionID");
                    _ElementCustomDefinitionID = value;
                    SendPropertyChanged("ElementCustomDefinitionID");
            	}
            }
        }

        private Guid _ElementID;
    	/// <summary>
    	/// ID of the element
    	/// </summary>
        [SqlColumn("STAMM_BASE_ID")]
        [DataMember]
        [ProtoMember(503)]
        [Required]
        public virtual Guid ElementID
        {
            get
            {
                return _ElementID;
            }
            set
            {
            	if (_ElementID != value)
           		{
                    SendPropertyChanging("ElementID");
                    _ElementID = value;
                    SendPropertyChanged("ElementID");
            	}
            }
        }

        private string _StringValue;
    	/// <summary>
    	/// Value for the specific Element and custom field
    	/// </summary>
        [SqlColumn("CUSTOM_VALUE")]
        [DataMember]
        [ProtoMember(504)]
        public virtual string StringValue
        {
            get
            {
                return _StringValue;
            }
            set
            {
            	if (_StringValue != value)
           		{
                    SendPropertyChanging("StringValue");
                    _StringValue = value;
                    SendPropertyChanged("StringValue");
            	}
            }
        }

        private DateTime? _CreateDate;
    	/// <summary>
    	/// Erstellungsdatum
    	/// </summary>
        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(505)]
        public virtual DateTime? CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
            	if (_CreateDate != value)
           		{
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
            	}
            }
        }

        private DateTime? _ModifyDate;
    	/// <summary>
    	/// Letztes Änderungsdatum
    	/// </summary>
        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(506)]
        public virtual DateTime? ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
            	if (_ModifyDate != value)
           		{
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
            	}
            }
        }

        private Guid? _CreatorID;
    	/// <summary>
    	/// Bearbeiter bei Erstellung
    	/// </summary>
        [SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(507)]
        public virtual Guid? CreatorID
        {
            get
            {
                return _CreatorID;
            }
            set
            {
            	if (_CreatorID != value)
           		{
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
            	}
            }
        }

        private Guid? _ModifierID;
    	/// <summary>
    	/// Bearbeiter der letzten Änderung
    	/// </summary>
        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(508)]
        public virtual Guid? ModifierID
        {
            get
            {
                return _ModifierID;
            }
            set
            {
            	if (_ModifierID != value)
           		{
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
            	}
            }
        }

        private Element _Element;
    	/// <summary>
    	/// Element of Element association.
    	/// </summary>
        [DataMember]
        [ProtoMember(5009)]
        public virtual Element Element
        {
            get
            {
                return _Element;
            }
            set
            {
            	if (_Element != value)
           		{
                    SendPropertyChanging("Element");
                    _Element = value;
                    SendPropertyChanged("Element");
            	}
            }
        }

        private ElementCustomDefinitionItem _ElementCustomDefinitionItem;
    	/// <summary>
    	/// ElementCustomDefinitionItem of ElementCustomDefinitionItem association.
    	/// </summary>
        [DataMember]
        [ProtoMember(5010)]
        public virtual ElementCustomDefinitionItem ElementCustomDefinitionItem
        {
            get
            {
                return _ElementCustomDefinitionItem;
            }
            set
            {
            	if (_ElementCustomDefinitionItem != value)
           		{
                    SendPropertyChanging("ElementCustomDefinitionItem");
                    _ElementCustomDefinitionItem = value;
                    SendPropertyChanged("ElementCustomDefinitionItem");
            	}
            }
        }

        private LBUser _Creator;
    	/// <summary>
    	/// LBUser of LBUser_1 association.
    	/// </summary>
        [DataMember]
        [ProtoMember(5011)]
        public virtual LBUser Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
            	if (_Creator != value)
           		{
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
            	}
            }
        }

        private LBUser _Modifier;
    	/// <summary>
    	/// LBUser of LBUser_2 association.
    	/// </summary>
        [DataMember]
        [ProtoMember(5012)]
        public virtual LBUser Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
            	if (_Modifier != value)
           		{
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
            	}
            }
        }

        #endregion
        #region Extensions
    
        #endregion
        #region Constructors
    
        public ElementCustomDefinitionValueItem()
        {
        }
    
        #endregion
        #region Events
    
            /// <summary>
            /// Occurs when a property value is changing.
            /// </summary>
            public virtual event PropertyChangingEventHandler PropertyChanging;
            /// <summary>
            /// Occurs when a property value has been changed.
            /// </summary>
            public virtual event PropertyChangedEventHandler PropertyChanged;
    
            /// <summary>
            /// The value of the emptyChangingEventArgs field.
            /// </summary>
            private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    
            /// <summary>
            /// Raises the PropertyChanging event.
            /// </summary>
            protected virtual void SendPropertyChanging()
            {
                if ((PropertyChanging != null))
                {
                    PropertyChanging(this, emptyChangingEventArgs);
                }
            }
    
            /// <summary>
            /// Raises the PropertyChanging event.
            /// </summary>
            /// <param name="propertyName">Name of the property that is changing.</param>
            protected virtual void SendPropertyChanging(String propertyName)
            {
                if ((PropertyChanging != null))
                {
                    PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
                }
            }
    
            /// <summary>
            /// Raises the PropertyChanged event.
            /// </summary>
            /// <param name="propertyName">Name of the property that has been changed.</param>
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
