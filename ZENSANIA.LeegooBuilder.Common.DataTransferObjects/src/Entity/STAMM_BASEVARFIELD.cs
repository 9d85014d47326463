/*
 * Represents one STAMM_BASEVARFIELD row as an object that reports its own changes and can be
 * serialized with DataContractSerializer, protobuf-net or the binary formatter. Each scalar
 * property stores its value in a private field. Its setter raises PropertyChanging, writes the
 * field, then raises PropertyChanged, but only when the new value differs from the stored one. The
 * navigation properties hold an Element and two LBUser objects, and they test for a change by
 * object identity instead. Neither kind of setter touches the other, so keeping STAMM_BASE_ID and
 * STAMM_BASE in step is up to the caller.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    /// <summary>
    /// IsReference=true makes DataContractSerializer write each instance once and refer back to it
    /// afterwards, so an object reached twice in a graph stays one shared instance after a round
    /// trip.
    /// </summary>
    [Serializable,
    DataContract(IsReference=true),
    SqlTable("STAMM_BASEVARFIELD"),
    ProtoContract,
    System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer","")]
    public class STAMM_BASEVARFIELD : INotifyPropertyChanging, INotifyPropertyChanged {
        private Guid _STAMM_BASEVARFIELD_ID;
        private Guid? _STAMM_BASE_ID;
        private int? _VARFIELD;
        private string _VARDATA;
        private DateTime? _REC_DATE;
        private DateTime? _CHG_DATE;
        private Guid? _REC_USER;
        private Guid? _CHG_USER;

        private Element _STAMM_BASE;
        private LBUser _Creator;
        private LBUser _Modifier;

        #region Class Properties
            /// <summary>
            /// ProtoMember numbers are the protobuf field tags on the wire: scalars use 501 to 508
            /// and navigations 5009 to 5011. Changing one means data written with the old tag is no
            /// longer read into this property.
            /// </summary>
            [Key, ProtoMember(501), DataMember, Required, SqlColumn("STAMM_BASEVARFIELD_ID")]
        public virtual Guid STAMM_BASEVARFIELD_ID {
            get { return _STAMM_BASEVARFIELD_ID; }
            set {
                // Guid equality compares values, so assigning an equal Guid raises no events.
                // PropertyChanging fires before the field is written, so its handlers still read
                // the old value through the getter.
                if (_STAMM_BASEVARFIELD_ID != value)
                {
                    SendPropertyChanging("STAMM_BASEVARFIELD_ID");
                    _STAMM_BASEVARFIELD_ID = value;
                    SendPropertyChanged("STAMM_BASEVARFIELD_ID");
                }
            }
        }

            [ProtoMember(502), DataMember, SqlColumn("STAMM_BASE_ID")]
        public virtual Guid? STAMM_BASE_ID {
            get { return _STAMM_BASE_ID; }
            set {
                // Lifted comparison on Guid?: null against null counts as equal and raises
                // nothing, while null against any Guid, Guid.Empty included, counts as a change
                // and raises both events.
                if (_STAMM_BASE_ID != value)
                {
                    SendPropertyChanging("STAMM_BASE_ID");
                    _STAMM_BASE_ID = value;
                    SendPropertyChanged("STAMM_BASE_ID");
                }
            }
        }
        
            [ProtoMember(503), DataMember, SqlColumn("VARFIELD")]
        public virtual int? VARFIELD {
            get { return _VARFIELD; }
            set {
                // With int?, setting 0 while the field is null raises both events, because null !=
                // 0 is true; setting null while it is already null raises none.
                if (_VARFIELD != value)
                {
                    SendPropertyChanging("VARFIELD");
                    _VARFIELD = value;
                    SendPropertyChanged("VARFIELD");
                }
            }
        }
        
            /// <summary>
            /// StringLength(4000) is metadata for validators only; the setter stores a longer
            /// string unchanged.
            /// </summary>
            [ProtoMember(504), DataMember, StringLength(4000), SqlColumn("VARDATA")]
        public virtual string VARDATA {
            get { return _VARDATA; }
            set {
                // String != compares characters, so a different string instance with the same
                // contents raises no events.
                if (_VARDATA != value)
                {
                    SendPropertyChanging("VARDATA");
                    _VARDATA = value;
                    SendPropertyChanged("VARDATA");
                }
            }
        }
        
            [ProtoMember(505), DataMember, SqlColumn("REC_DATE")]
        public virtual DateTime? REC_DATE {
            get { return _REC_DATE; }
            // DateTime? comparison looks only at Ticks, so a value with the same Ticks but a
            // different Kind counts as equal and is not stored.
            set {
                if (_REC_DATE != value)
                {
                    SendPropertyChanging("REC_DATE");
                    _REC_DATE = value;
                    SendPropertyChanged("REC_DATE");
                }
            }
        }

            [ProtoMember(506), DataMember, SqlColumn("CHG_DATE")]
        public virtual DateTime? CHG_DATE {
            get { return _CHG_DATE; }
            set {
                if (_CHG_DATE != value)
                {
                    SendPropertyChanging("CHG_DATE");
                    _CHG_DATE = value;
                    SendPropertyChanged("CHG_DATE");
                }
            }
        }

            [ProtoMember(507), DataMember, SqlColumn("REC_USER")]
        public virtual Guid? REC_USER {
            get { return _REC_USER; }
            set {
                if (_REC_USER != value)
                {
                    SendPropertyChanging("REC_USER");
                    _REC_USER = value;
                    SendPropertyChanged("REC_USER");
                }
            }
        }

            [ProtoMember(508), DataMember, SqlColumn("CHG_USER")]
        public virtual Guid? CHG_USER {
            get { return _CHG_USER; }
            set {
                if (_CHG_USER != value)
                {
                    SendPropertyChanging("CHG_USER");
                    _CHG_USER = value;
                    SendPropertyChanged("CHG_USER");
                }
            }
        }
        #endregion
        #region Navigation Properties

        [ProtoMember(5009), DataMember]
        public virtual Element STAMM_BASE {
            get { return _STAMM_BASE; }
            set {
                // Navigations compare by reference: a separate but equal object still counts as a
                // change, while reassigning the same instance, or null over null, raises nothing.
                if (!ReferenceEquals(_STAMM_BASE, value))
                {
                    SendPropertyChanging("STAMM_BASE");
                    _STAMM_BASE = value;
                    SendPropertyChanged("STAMM_BASE");
                }
            }
        }

        [ProtoMember(5010), DataMember]
        public virtual LBUser Creator {
            get { return _Creator; }
            set {
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [ProtoMember(5011), DataMember]
        public virtual LBUser Modifier {
            get { return _Modifier; }
            set {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        #endregion
        #region INotifyPropertyChanging Members
        
        public virtual event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// One static args object lets the parameterless overload notify without allocating; every
        /// instance of the class passes this same object.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        protected virtual void SendPropertyChanging() {
            // Copying the delegate to a local before the null test means a handler removed on
            // another thread between the test and the call cannot cause a NullReferenceException.
            PropertyChangingEventHandler evnt = PropertyChanging;
            if (evnt != null)
                evnt(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(String propertyName) {
            PropertyChangingEventHandler evnt = PropertyChanging;
            if (evnt != null)
                evnt(this, new PropertyChangingEventArgs(propertyName));
        }

        #endregion		
        #region INotifyPropertyChanged Members
        
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs after the field is written, so handlers see the new value; the args object is
        /// allocated only when someone is subscribed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            PropertyChangedEventHandler evnt = PropertyChanged;
            if (evnt != null)
                evnt(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
