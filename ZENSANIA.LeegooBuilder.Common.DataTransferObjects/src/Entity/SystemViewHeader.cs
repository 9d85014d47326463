/*
 * A data-transfer entity for one row of the SQL table SYS_CUSTOMIZEKP, with the column and table
 * mapping given by SqlTable and SqlColumn attributes. The same object can travel through
 * DataContract serialization (with object references preserved), protobuf-net and binary
 * serialization. Each scalar and single-object property raises PropertyChanging, stores the value,
 * then raises PropertyChanged, and it does so only when the new value differs from the old one.
 * The collection properties start as empty lists from the constructor and are swapped by plain
 * setters that raise no events.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for SystemViewHeader in the schema.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
    [ProtoContract]
    [SqlTable("SYS_CUSTOMIZEKP")]
    public class SystemViewHeader : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Primary key of the row, a non-nullable Guid that stays Guid.Empty until a caller assigns
        /// it.
        /// </summary>
        private Guid _SystemViewHeaderID;
        private string _Name;
        private DateTime? _CreateDate;
        private DateTime? _ModifyDate;
        private Guid? _CreatorID;
        private Guid? _ModifierID;
        private string _Type;
        /// <summary>
        /// Backing lists for the collection properties; the constructor fills each with an empty
        /// list, but their public setters accept any list, null included.
        /// </summary>
        private IList<LBUser> _SYS_BENUTZER_SYS_CUSTOMIZEKP_ID;
        private IList<LBUser> _SYS_BENUTZER_SYS_CUSTOMIZEKP_WEB_ID;
        private IList<SystemViewItem> _SystemViewItems;
        private IList<SYS_TOOLSSCHEMA> _SYS_TOOLSSCHEMA;
        private IList<SystemUserRole> _SystemUserRole;
        private IList<SystemUserRole> _SystemUserRoleWeb;
        /// <summary>
        /// Object references kept apart from CreatorID and ModifierID; setting either side does not
        /// update the other, so callers must keep them consistent.
        /// </summary>
        private LBUser _Creator;
        private LBUser _Modifier;

        #region Constructors

        public SystemViewHeader()
        {
            // Gives a new instance non-null, empty lists so callers can Add without checking. The
            // DataContract serializer builds objects without running constructors, so after such
            // deserialization these fields hold only what the data supplied.
            _SYS_BENUTZER_SYS_CUSTOMIZEKP_ID = new List<LBUser>();
            _SYS_BENUTZER_SYS_CUSTOMIZEKP_WEB_ID = new List<LBUser>();
            _SystemViewItems = new List<SystemViewItem>();
            _SYS_TOOLSSCHEMA = new List<SYS_TOOLSSCHEMA>();
            _SystemUserRole = new List<SystemUserRole>();
            _SystemUserRoleWeb = new List<SystemUserRole>();
        }
        #endregion
        #region Properties

        /// <summary>
        /// There are no comments for SystemViewHeaderID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(501)]
        [global::System.ComponentModel.DataAnnotations.Key]
        [global::System.ComponentModel.DataAnnotations.Required]
        [SqlColumn("SYS_CUSTOMIZEKP_ID")]
        public virtual Guid SystemViewHeaderID
        {
            get { return _SystemViewHeaderID; }
            set
            {
                // Skips both events when the same Guid is assigned again, so re-setting the key is
                // silent.
                if (_SystemViewHeaderID != value)
                {
                    // Changing fires while the field still holds the old value and Changed fires
                    // after the store, so handlers see the before and after state in that order.
                    SendPropertyChanging("SystemViewHeaderID");
                    _SystemViewHeaderID = value;
                    SendPropertyChanged("SystemViewHeaderID");
                }
            }
        }


        /// <summary>
        /// There are no comments for Name in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(502)]
        [global::System.ComponentModel.DataAnnotations.StringLength(30)]
        [SqlColumn("NAME")]
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                // The static string.Equals is ordinal, case-sensitive and null-safe: null to null
                // raises nothing, while "abc" to "ABC" raises both events.
                if (!string.Equals(_Name, value))
                {
                    SendPropertyChanging("Name");
                    _Name = value;
                    SendPropertyChanged("Name");
                }
            }
        }


        /// <summary>
        /// There are no comments for CreateDate in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(503)]
        [SqlColumn("REC_DATE")]
        public virtual DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // Lifted comparison on DateTime?: null to null counts as equal and raises nothing,
                // while null to a date or a date to null counts as a change.
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }


        /// <summary>
        /// There are no comments for ModifyDate in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(504)]
        [SqlColumn("CHG_DATE")]
        public virtual DateTime? ModifyDate
        {
            get { return _ModifyDate; }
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


        /// <summary>
        /// There are no comments for CreatorID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(505)]
        [SqlColumn("REC_USER")]
        public virtual Guid? CreatorID
        {
            get { return _CreatorID; }
            set
            {
                // Same nullable rule as the dates: clearing a set ID to null raises both events.
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }


        /// <summary>
        /// There are no comments for ModifierID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(506)]
        [SqlColumn("CHG_USER")]
        public virtual Guid? ModifierID
        {
            get { return _ModifierID; }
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


        /// <summary>
        /// There are no comments for Type in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(507)]
        [global::System.ComponentModel.DataAnnotations.StringLength(50)]
        [SqlColumn("TYP")]
        public virtual string Type
        {
            get { return _Type; }
            set
            {
                // Same ordinal, null-safe comparison as Name; the StringLength(50) attribute is
                // not enforced by this setter.
                if (!string.Equals(_Type, value))
                {
                    SendPropertyChanging("Type");
                    _Type = value;
                    SendPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// There are no comments for SYS_BENUTZER_SYS_CUSTOMIZEKP_ID in the schema.
        /// </summary>

        [DataMember]
        [ProtoMember(5008)]
        public virtual IList<LBUser> SYS_BENUTZER_SYS_CUSTOMIZEKP_ID
        {
            // Protobuf tags jump from 507 to 5008 here; these numbers identify members on the
            // wire, so renumbering any of them breaks reading data written with the old numbers.
            get { return _SYS_BENUTZER_SYS_CUSTOMIZEKP_ID; }
            // Replacing the list raises no events and does no null check; adding to or removing
            // from the list is not reported by this class either.
            set { _SYS_BENUTZER_SYS_CUSTOMIZEKP_ID = value; }
        }

        /// <summary>
        /// There are no comments for SYS_BENUTZER_SYS_CUSTOMIZEKP_WEB_ID in the schema.
        /// </summary>

        [DataMember]
        [ProtoMember(5009)]
        public virtual IList<LBUser> SYS_BENUTZER_SYS_CUSTOMIZEKP_WEB_ID
        {
            get { return _SYS_BENUTZER_SYS_CUSTOMIZEKP_WEB_ID; }
            set { _SYS_BENUTZER_SYS_CUSTOMIZEKP_WEB_ID = value; }
        }

        /// <summary>
        /// There are no comments for SYS_CUSTOMIZEKPDETAIL_SYS_CUSTOMIZEKP_ID in the schema.
        /// </summary>

        [DataMember]
        [ProtoMember(5010)]
        public virtual IList<SystemViewItem> SystemViewItems
        {
            // Same unnotified get and set as the other lists; the list object is handed out
            // directly, so callers change this entity's contents through it.
            get { return _SystemViewItems; }
            set { _SystemViewItems = value; }
        }

        /// <summary>
        /// There are no comments for SYS_TOOLSSCHEMA in the schema.
        /// </summary>

        [DataMember]
        [ProtoMember(5011)]
        public virtual IList<SYS_TOOLSSCHEMA> SYS_TOOLSSCHEMA
        {
            get { return _SYS_TOOLSSCHEMA; }
            set { _SYS_TOOLSSCHEMA = value; }
        }

        /// <summary>
        /// There are no comments for SYS_ROLES1ROLES_CUSTOMIZEKP_ID in the schema.
        /// </summary>

        [DataMember]
        [ProtoMember(5012)]
        public virtual IList<SystemUserRole> SystemUserRole
        {
            get { return _SystemUserRole; }
            set { _SystemUserRole = value; }
        }

        /// <summary>
        /// There are no comments for SYS_ROLES2ROLES_CUSTOMIZEKP_WEB_ID in the schema.
        /// </summary>

        [DataMember]
        [ProtoMember(5013)]
        public virtual IList<SystemUserRole> SystemUserRoleWeb
        {
            get { return _SystemUserRoleWeb; }
            set { _SystemUserRoleWeb = value; }
        }

        /// <summary>
        /// There are no comments for Creator in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5014)]
        public virtual LBUser Creator
        {
            get { return _Creator; }
            set
            {
                // Compared by reference, so assigning a different LBUser instance with equal
                // contents still raises both events, while reassigning the same instance raises
                // none.
                if (!ReferenceEquals(_Creator,value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>
        /// There are no comments for Modifier in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5015)]
        public virtual LBUser Modifier
        {
            get { return _Modifier; }
            set
            {
                // Same reference rule as Creator; null to null is equal and raises nothing.
                if (!ReferenceEquals(_Modifier,value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion


        #region INotifyPropertyChanging

        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so binary serialization
        /// skips subscribers instead of trying to serialize their targets.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises PropertyChanging with the shared empty-name argument, which by the interface's
        /// convention means no single named property. None of the setters above call it; it is
        /// protected and virtual so derived classes can.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // With no subscribers the event is null and nothing is raised.
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// One static instance is shared by every SystemViewHeader, since an argument with an empty
        /// name carries no per-call data.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #endregion


        #region INotifyPropertyChanged

        /// <summary>
        /// Excluded from binary serialization for the same reason as PropertyChanging, so a
        /// deserialized copy starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by every notifying setter after the field is stored; each call allocates new
        /// event arguments that carry the property's name.
        /// </summary>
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
