/*
 * Represents one STAMM_CLASSIFICATION row, with change notification on its scalar and
 * single-object members, for DataContract, protobuf-net and binary serialization. Scalar setters
 * raise PropertyChanging, write the field and raise PropertyChanged only when the value actually
 * changes. Single-object navigations do the same, judged by object identity. The four list
 * navigations start as empty lists in the constructor, but their setters just replace the field
 * with no comparison and no events, and adding to or removing from a list raises nothing on this
 * object. The class refers to its own type both singly and through a list, so object graphs built
 * from it can contain loops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    /// <summary>
    /// Because STAMM_CLASSIFICATION_PAREN and STAMM_CLASSIFICATION_PAREN1 hold this same type,
    /// IsReference=true is what lets DataContractSerializer write a loop of classifications as back
    /// references.
    /// </summary>
    [Serializable,
    DataContract(IsReference=true),
    SqlTable("STAMM_CLASSIFICATION"),
    ProtoContract,
    System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer","")]
    public class STAMM_CLASSIFICATION : INotifyPropertyChanging, INotifyPropertyChanged {
        private Guid _STAMM_CLASSIFICATION_ID;
        private int? _POSI;
        private Guid? _PAREN;
        private int? _BUSIFIELD;
        private string _LFDNR;
        private DateTime? _REC_DATE;
        private DateTime? _CHG_DATE;
        private Guid? _REC_USER;
        private Guid? _CHG_USER;

        /// <summary>
        /// These four lists are plain mutable collections; the class never watches them, so their
        /// contents can change without any event from this object.
        /// </summary>
        private IList<STAMM_ATTRDEF> _STAMM_ATTRDEF;

        private IList<Element> _STAMM_BASE;

        private IList<STAMM_CLASSDICTIONARY> _STAMM_CLASSDICTIONARY;

        private IList<STAMM_CLASSIFICATION> _STAMM_CLASSIFICATION_PAREN1;
        /// <summary>
        /// Set independently of the PAREN id field; assigning one leaves the other as it was.
        /// </summary>
        private STAMM_CLASSIFICATION _STAMM_CLASSIFICATION_PAREN;
        private LBUser _Creator;
        private LBUser _Modifier;

        /// <summary>
        /// Starting every list empty means a freshly constructed object never returns null from its
        /// list getters. A serializer that creates the object without running this constructor, as
        /// DataContractSerializer does, leaves them null unless the data supplies them.
        /// </summary>
        public STAMM_CLASSIFICATION() {
            _STAMM_ATTRDEF = new List<STAMM_ATTRDEF>();
            _STAMM_BASE = new List<Element>();
            _STAMM_CLASSDICTIONARY = new List<STAMM_CLASSDICTIONARY>();
            _STAMM_CLASSIFICATION_PAREN1 = new List<STAMM_CLASSIFICATION>();
        }

        #region Class Properties
            /// <summary>
            /// Tags here run 501 to 509 for scalars and 5010 to 5016 for navigations, one higher at
            /// the navigation end than in the sibling row types because this class has one more
            /// scalar. Each tag must stay tied to its member.
            /// </summary>
            [Key, ProtoMember(501), DataMember, Required, SqlColumn("STAMM_CLASSIFICATION_ID")]
        public virtual Guid STAMM_CLASSIFICATION_ID {
            get { return _STAMM_CLASSIFICATION_ID; }
            set {
                if (_STAMM_CLASSIFICATION_ID != value)
                {
                    SendPropertyChanging("STAMM_CLASSIFICATION_ID");
                    _STAMM_CLASSIFICATION_ID = value;
                    SendPropertyChanged("STAMM_CLASSIFICATION_ID");
                }
            }
        }
        
            /// <summary>
            /// int? setter: null to 0 is a change and raises both events, while 3 to 3 or null to
            /// null raises none.
            /// </summary>
            [ProtoMember(502), DataMember, SqlColumn("POSI")]
        public virtual int? POSI {
            get { return _POSI; }
            set {
                if (_POSI != value)
                {
                    SendPropertyChanging("POSI");
                    _POSI = value;
                    SendPropertyChanged("POSI");
                }
            }
        }

            /// <summary>
            /// Lifted Guid? comparison: changing between null and any Guid, Guid.Empty included,
            /// raises both events. The STAMM_CLASSIFICATION_PAREN object is not updated to match.
            /// </summary>
            [ProtoMember(503), DataMember, SqlColumn("PAREN")]
        public virtual Guid? PAREN {
            get { return _PAREN; }
            set {
                if (_PAREN != value)
                {
                    SendPropertyChanging("PAREN");
                    _PAREN = value;
                    SendPropertyChanged("PAREN");
                }
            }
        }
        
            [ProtoMember(504), DataMember, SqlColumn("BUSIFIELD")]
        public virtual int? BUSIFIELD {
            get { return _BUSIFIELD; }
            set {
                if (_BUSIFIELD != value)
                {
                    SendPropertyChanging("BUSIFIELD");
                    _BUSIFIELD = value;
                    SendPropertyChanged("BUSIFIELD");
                }
            }
        }
        
            /// <summary>
            /// StringLength(10) only informs validators; the setter itself stores a longer string
            /// unchanged.
            /// </summary>
            [ProtoMember(505), DataMember, StringLength(10), SqlColumn("LFDNR")]
        public virtual string LFDNR {
            get { return _LFDNR; }
            set {
                // String != compares contents, so an equal string from another instance raises no
                // events.
                if (_LFDNR != value)
                {
                    SendPropertyChanging("LFDNR");
                    _LFDNR = value;
                    SendPropertyChanged("LFDNR");
                }
            }
        }

            [ProtoMember(506), DataMember, SqlColumn("REC_DATE")]
        public virtual DateTime? REC_DATE {
            get { return _REC_DATE; }
            set {
                // Equality on DateTime? ignores Kind and compares Ticks, so a value differing only
                // in Kind is not stored.
                if (_REC_DATE != value)
                {
                    SendPropertyChanging("REC_DATE");
                    _REC_DATE = value;
                    SendPropertyChanged("REC_DATE");
                }
            }
        }

            [ProtoMember(507), DataMember, SqlColumn("CHG_DATE")]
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

            [ProtoMember(508), DataMember, SqlColumn("REC_USER")]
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

            [ProtoMember(509), DataMember, SqlColumn("CHG_USER")]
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
        /// Unlike the scalar setters, the list setters below replace the field directly. They
        /// accept null, raise no events, and run even when the same list is assigned again.
        /// </summary>
        [ProtoMember(5010), DataMember]
        public virtual IList<STAMM_ATTRDEF> STAMM_ATTRDEF {
            get { return _STAMM_ATTRDEF; }
            set {
                _STAMM_ATTRDEF = value;
            }
        }

        [ProtoMember(5011), DataMember]
        public virtual IList<Element> STAMM_BASE {
            get { return _STAMM_BASE; }
            set {
                _STAMM_BASE = value;
            }
        }

        [ProtoMember(5012), DataMember]
        public virtual IList<STAMM_CLASSDICTIONARY> STAMM_CLASSDICTIONARY {
            get { return _STAMM_CLASSDICTIONARY; }
            set {
                _STAMM_CLASSDICTIONARY = value;
            }
        }

        /// <summary>
        /// This list and the single STAMM_CLASSIFICATION_PAREN reference are kept separately;
        /// putting an object in this list does not set its STAMM_CLASSIFICATION_PAREN, nor the
        /// reverse.
        /// </summary>
        [ProtoMember(5013), DataMember]
        public virtual IList<STAMM_CLASSIFICATION> STAMM_CLASSIFICATION_PAREN1 {
            get { return _STAMM_CLASSIFICATION_PAREN1; }
            set {
                _STAMM_CLASSIFICATION_PAREN1 = value;
            }
        }

        [ProtoMember(5014), DataMember]
        public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION_PAREN {
            get { return _STAMM_CLASSIFICATION_PAREN; }
            set {
                // Reference equality: assigning a different object with identical data counts as a
                // change and raises both events.
                if (!ReferenceEquals(_STAMM_CLASSIFICATION_PAREN, value))
                {
                    SendPropertyChanging("STAMM_CLASSIFICATION_PAREN");
                    _STAMM_CLASSIFICATION_PAREN = value;
                    SendPropertyChanged("STAMM_CLASSIFICATION_PAREN");
                }
            }
        }

        [ProtoMember(5015), DataMember]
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

        [ProtoMember(5016), DataMember]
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
        /// A single static args object shared by every instance, so notifying through the
        /// parameterless overload allocates nothing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        protected virtual void SendPropertyChanging() {
            // The local copy keeps the null test and the call on one delegate, so a handler
            // removed concurrently cannot cause a NullReferenceException.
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
        /// Called by every setter after its field is written, so handlers reading the property see
        /// the new value; nothing is allocated when no handler is attached.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            PropertyChangedEventHandler evnt = PropertyChanged;
            if (evnt != null)
                evnt(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

}
