/*
 * Represents one STAMM_CLASSDICTIONARY row as an object that reports its own changes, serializable
 * through DataContract, protobuf-net and binary serialization. Every scalar setter compares the
 * new value with its backing field and does nothing when they are equal. Otherwise it raises
 * PropertyChanging, stores the value and raises PropertyChanged, in that order. The
 * STAMM_CLASSIFICATION navigation points at the owning classification object. The classification,
 * in turn, keeps an STAMM_CLASSDICTIONARY list, and neither side updates the other when one end is
 * set.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    /// <summary>
    /// A STAMM_CLASSIFICATION can list this object while this object points back at it.
    /// IsReference=true lets DataContractSerializer write such a loop with back references instead
    /// of recursing.
    /// </summary>
    [Serializable,
    DataContract(IsReference=true),
    SqlTable("STAMM_CLASSDICTIONARY"),
    ProtoContract,
    System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer","")]
    public class STAMM_CLASSDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged {
        private Guid _STAMM_CLASSDICTIONARY_ID;
        private Guid? _STAMM_CLASSIFICATION_ID;
        private string _SPRACHE;
        private string _OBJTEXT;
        private DateTime? _REC_DATE;
        private DateTime? _CHG_DATE;
        private Guid? _REC_USER;
        private Guid? _CHG_USER;

        private STAMM_CLASSIFICATION _STAMM_CLASSIFICATION;
        private LBUser _Creator;
        private LBUser _Modifier;
        #region Class Properties
            /// <summary>
            /// Protobuf tags 501 to 508 for scalars and 5009 to 5011 for navigations must stay
            /// fixed, or existing serialized data maps to the wrong members.
            /// </summary>
            [Key, ProtoMember(501), DataMember, Required, SqlColumn("STAMM_CLASSDICTIONARY_ID")]
        public virtual Guid STAMM_CLASSDICTIONARY_ID {
            get { return _STAMM_CLASSDICTIONARY_ID; }
            set {
                // Only a real change notifies: Changing fires with the old value still in the
                // field, and Changed fires after the write.
                if (_STAMM_CLASSDICTIONARY_ID != value)
                {
                    SendPropertyChanging("STAMM_CLASSDICTIONARY_ID");
                    _STAMM_CLASSDICTIONARY_ID = value;
                    SendPropertyChanged("STAMM_CLASSDICTIONARY_ID");
                }
            }
        }

            [ProtoMember(502), DataMember, SqlColumn("STAMM_CLASSIFICATION_ID")]
        public virtual Guid? STAMM_CLASSIFICATION_ID {
            get { return _STAMM_CLASSIFICATION_ID; }
            set {
                // Setting this id does not load or clear the STAMM_CLASSIFICATION navigation, and
                // setting the navigation does not fill this id; both must be set separately.
                if (_STAMM_CLASSIFICATION_ID != value)
                {
                    SendPropertyChanging("STAMM_CLASSIFICATION_ID");
                    _STAMM_CLASSIFICATION_ID = value;
                    SendPropertyChanged("STAMM_CLASSIFICATION_ID");
                }
            }
        }
        
            /// <summary>
            /// The length limits (15 here, 255 on OBJTEXT) are annotations read by validators; the
            /// setters accept and store longer strings as given.
            /// </summary>
            [ProtoMember(503), DataMember, StringLength(15), SqlColumn("SPRACHE")]
        public virtual string SPRACHE {
            get { return _SPRACHE; }
            set {
                // String inequality compares contents, so assigning null when the field is already
                // null, or an equal string, raises no events, while null to an empty string does
                // raise both events.
                if (_SPRACHE != value)
                {
                    SendPropertyChanging("SPRACHE");
                    _SPRACHE = value;
                    SendPropertyChanged("SPRACHE");
                }
            }
        }
        
            [ProtoMember(504), DataMember, StringLength(255), SqlColumn("OBJTEXT")]
        public virtual string OBJTEXT {
            get { return _OBJTEXT; }
            set {
                if (_OBJTEXT != value)
                {
                    SendPropertyChanging("OBJTEXT");
                    _OBJTEXT = value;
                    SendPropertyChanged("OBJTEXT");
                }
            }
        }
        
            [ProtoMember(505), DataMember, SqlColumn("REC_DATE")]
        public virtual DateTime? REC_DATE {
            get { return _REC_DATE; }
            set {
                // Lifted DateTime? comparison: null against a value always counts as a change, and
                // two values are equal when their Ticks match, whatever their Kind.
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

        /// <summary>
        /// Assigning a classification here does not add this object to that classification's
        /// STAMM_CLASSDICTIONARY list, so a caller building a graph updates both ends.
        /// </summary>
        [ProtoMember(5009), DataMember]
        public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION {
            get { return _STAMM_CLASSIFICATION; }
            set {
                // Reference equality means a different object with the same data still raises both
                // events.
                if (!ReferenceEquals(_STAMM_CLASSIFICATION, value))
                {
                    SendPropertyChanging("STAMM_CLASSIFICATION");
                    _STAMM_CLASSIFICATION = value;
                    SendPropertyChanged("STAMM_CLASSIFICATION");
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
        /// Static and shared by all instances, so the parameterless SendPropertyChanging allocates
        /// nothing per call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        protected virtual void SendPropertyChanging() {
            // Reading the event into a local first keeps the null test and the call on the same
            // delegate, even if a handler unsubscribes on another thread in between.
            PropertyChangingEventHandler evnt = PropertyChanging;
            if (evnt != null)
                evnt(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Builds a fresh args object for each notification, and only when at least one handler is
        /// attached.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName) {
            PropertyChangingEventHandler evnt = PropertyChanging;
            if (evnt != null)
                evnt(this, new PropertyChangingEventArgs(propertyName));
        }

        #endregion		
        #region INotifyPropertyChanged Members
        
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the same local-copy pattern as the Changing methods; the setters call it only after
        /// the backing field holds the new value.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            PropertyChangedEventHandler evnt = PropertyChanged;
            if (evnt != null)
                evnt(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

}
