using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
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
    [SqlTable("STAMM_BASE_CUSTOMDEFINITION")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class ElementCustomDefinitionItem : IElementCustomDefinitionItem, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
    
        #region Properties
    
        private Guid _ElementCustomDefinitionID;
    	/// <summary>
    	/// ID des Elements in der gerufenen DB
    	/// Primary key of the concrete custom field
    	/// </summary>
        [SqlColumn("STAMM_BASE_CUSTOMDEFINITION_ID")]
        [DataMember]
        [Key]
        [ProtoMember(501)]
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

        private string _CustomFieldName;
    	/// <summary>
    	/// Name vom Zusatzfeld
    	/// Name of the concrete custom field
    	/// </summary>
        [SqlColumn("FIELDNAME")]
        [DataMember]
        [StringLength(50)]
        [ProtoMember(502)]
        public virtual string CustomFieldName
        {
            get
            {
                return _CustomFieldName;
            }
            set
            {
            	if (_CustomFieldName != value)
           		{
                    SendPropertyChanging("CustomFieldName");
                    _CustomFieldName = value;
                    SendPropertyChanged("CustomFieldName");
            	}
            }
        }

        private string _CustomFieldDescription;
    	/// <summary>
    	/// HTXT_ID from Table TERM
    	/// </summary>
        [SqlColumn("TERM_ID")]
        [DataMember]
        [StringLength(500)]
        [ProtoMember(503)]
        public virtual string CustomFieldDescription
        {
            get
            {
                return _CustomFieldDescription;
            }
            set
            {
            	if (_CustomFieldDescription != value)
           		{
                    SendPropertyChanging("CustomFieldDescription");
                    _CustomFieldDescription = value;
                    SendPropertyChanged("CustomFieldDescription");
            	}
            }
        }

        private string _CustomPropertyName;
    	/// <summary>
    	/// Name wie das Zusatzfeld in SAP in der Datenbanktabelle geführt wird.
    	/// </summary>
        [SqlColumn("PROPERTYNAME")]
        [DataMember]
        [StringLength(100)]
        [ProtoMember(504)]
        public virtual string CustomPropertyName
        {
            get
            {
                return _CustomPropertyName;
            }
            set
            {
            	if (_CustomPropertyName != value)
           		{
                    SendPropertyChanging("CustomPropertyName");
                    _CustomPropertyName = value;
                    SendPropertyChanged("CustomPropertyName");
            	}
            }
        }

        private string _CustomDataType;
    	/// <summary>
    	/// Number in Form für Dezimalzahl möglich.
    	/// Number in form for decimal allowed.
    	/// </summary>
        [SqlColumn("DATATYPE")]
        [DataMember]
        [StringLength(20)]
        [ProtoMember(505)]
        public virtual string CustomDataType
        {
            get
            {
                return _CustomDataType;
            }
            set
            {
            	if (_CustomDataType != value)
           		{
                    SendPropertyChanging("CustomDataType");
                    _CustomDataType = value;
                    SendPropertyChanged("CustomDataType");
            	}
            }
        }

        private int? _CustomFieldLength;
    	/// <summary>
    	/// Länge des Zusatzfeldes
    	/// legth of the concrete custom field
    	/// </summary>
        [SqlColumn("FIELDLENGTH")]
        [DataMember]
        [ProtoMember(506)]
        public virtual int? CustomFieldLength
        {
            get
            {
                return _CustomFieldLength;
            }
            set
            {
            	if (_CustomFieldLength != value)
           		{
                    SendPropertyChanging("CustomFieldLength");
                    _CustomFieldLength = value;
                    SendPropertyChanged("CustomFieldLength");
            	}
            }
        }

        private string _DataGroup;
    	/// <summary>
    	/// Zusatzfeldgruppe
    	/// </summary>
        [SqlColumn("DATAGRP")]
        [DataMember]
        [StringLength(30)]
        [ProtoMember(507)]
        public virtual string DataGroup
        {
            get
            {
                return _DataGroup;
            }
            set
            {
            	if (_DataGroup != value)
           		{
                    SendPropertyChanging("DataGroup");
                    _DataGroup = value;
                    SendPropertyChanged("DataGroup");
            	}
            }
        }

        private DateTime? _ModifyDate;
    	/// <summary>
    	/// Letztes Änderungsdatum
    	/// </summary>
        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(508)]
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

        private DateTime? _CreateDate;
    	/// <summary>
    	/// Änderungsdatum
    	/// </summary>
        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(509)]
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

        private Guid? _CreatorID;
    	/// <summary>
    	/// User of Create
    	/// </summary>
        [SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(510)]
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
    	/// User of last Modify
    	/// </summary>
        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(511)]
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

        private int? _SequentialNumber;
    	/// <summary>
    	/// Sortierung bei der Eingabeorganisation im SAP.
    	/// </summary>
        [SqlColumn("LFD")]
        [DataMember]
        [ProtoMember(512)]
        public virtual int? SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            set
            {
            	if (_SequentialNumber != value)
           		{
                    SendPropertyChanging("SequentialNumber");
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
            	}
            }
        }

        private int? _CustomFieldScale;
    	/// <summary>
    	/// Nachkommastellen des Zusatzfeldes
    	/// scale of the concrete custom field
    	/// </summary>
        [SqlColumn("FIELDSCALE")]
        [DataMember]
        [ProtoMember(513)]
        public virtual int? CustomFieldScale
        {
            get
            {
                return _CustomFieldScale;
            }
            set
            {
            	if (_CustomFieldScale != value)
           		{
                    SendPropertyChanging("CustomFieldScale");
                    _CustomFieldScale = value;
                    SendPropertyChanged("CustomFieldScale");
            	}
            }
        }

        private int? _Unit;
    	/// <summary>
    	/// Die Einheit in der die Zusatzdaten vorliegen:
    	/// 
    	/// Wenn die Einheit auch in den Core Daten vorliegt wird die Einheit nicht benötigt und ist NULL
    	/// 
    	/// </summary>
        [SqlColumn("UNIT")]
        [DataMember]
        [ProtoMember(514)]
        public int? Unit
        {
            get
            {
                return _Unit;
            }
            set
            {
            	if (_Unit != value)
           		{
                    SendPropertyChanging("Unit");
                    _Unit = value;
                    SendPropertyChanged("Unit");
            	}
            }
        }

        private IList<ComponentCustomDefinitionItem> _ComponentCustomDefinitionItems;
    	/// <summary>
    	/// Alle dem Element zugeordneten Zusatzfelder
    	/// </summary>
        [DataMember]
        [ProtoMember(5015)]
        public virtual IList<ComponentCustomDefinitionItem> ComponentCustomDefinitionItems
        {
            get
            {
                return _ComponentCustomDefinitionItems;
            }
            set 
            { 
                 _ComponentCustomDefinitionItems = value;
            }
        }

        private IList<ElementCustomDefinitionValueItem> _ElementCustomDefinitionValueItems;
    	/// <summary>
    	/// Inverse end of ElementCustomDefinitionValueItem.ElementCustomDefinitionItem association.
    	/// </summary>
        [DataMember]
        [ProtoMember(5016)]
        public virtual IList<ElementCustomDefinitionValueItem> ElementCustomDefinitionValueItems
        {
            get
            {
                return _ElementCustomDefinitionValueItems;
            }
            set 
            { 
                 _ElementCustomDefinitionValueItems = value;
            }
        }

        private LBUser _Creator;
    	/// <summary>
    	/// LBUser of LBUser_1 association.
    	/// </summary>
        [DataMember]
        [ProtoMember(5017)]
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
        [ProtoMember(5018)]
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
    
        public ElementCustomDefinitionItem()
        {
            _ComponentCustomDefinitionItems = new List<ComponentCustomDefinitionItem>();
            _ElementCustomDefinitionValueItems = new List<ElementCustomDefinitionValueItem>();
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
