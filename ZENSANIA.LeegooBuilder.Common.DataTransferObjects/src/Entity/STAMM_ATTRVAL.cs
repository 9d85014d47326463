/*
 * Two serializable entity classes, each mapped by SqlTable to its own table, whose properties
 * announce changes through INotifyPropertyChanging and INotifyPropertyChanged. Each scalar setter
 * compares the new value with the stored one; only if they differ does it raise PropertyChanging,
 * store the value, then raise PropertyChanged, so listeners see the old value first and the new
 * one second. Object-valued properties compare by reference, and the list properties are plain
 * get/set with no notification. A STAMM_ATTRVAL carries a list of STAMM_ATTRVALDICTIONARY rows,
 * each pointing back through its STAMM_ATTRVAL reference and STAMM_ATTRVAL_ID, but no code here
 * keeps the two sides in step. DataContract(IsReference = true) makes the data contract serializer
 * write shared objects once and refer to them, so such back references form no endless loop.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
	using ProtoBuf;

	#region Entities

	/// <summary>
	/// Attributwert
	/// </summary>
	[DataContract(IsReference = true)]
	[Serializable]
	[global::System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_ATTRVAL")]
	[ProtoContract]
	public class STAMM_ATTRVAL : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Backing field of the key property, which carries the Key and Required attributes; the
		/// key value is set by whoever creates or loads the row.
		/// </summary>
		private System.Guid _STAMM_ATTRVAL_ID;
		/// <summary>
		/// Foreign-key ID that sits beside the STAMM_BASE object reference; setting either one
		/// leaves the other unchanged, so callers must set both to keep them consistent.
		/// </summary>
		private Nullable<System.Guid> _STAMM_BASE_ID;
		private Nullable<System.Guid> _STAMM_ATTRDEF_ID;
		private string _MWERT;
		private Nullable<int> _VIEWONLY;
		private Nullable<int> _AUSGLEV;
		private string _LFDNR;
		private Nullable<System.DateTime> _REC_DATE;
		private Nullable<System.DateTime> _CHG_DATE;
		private Nullable<System.Guid> _REC_USER;
		private Nullable<System.Guid> _CHG_USER;
		/// <summary>
		/// Initialised in the constructor, so a freshly built instance exposes empty lists rather
		/// than null; the public setters can still replace them with null or another list.
		/// </summary>
		private IList<LocalAttribute> _KONFIG_DATALOCAL;
		private STAMM_ATTRDEF _STAMM_ATTRDEF;
		private Element _STAMM_BASE;
		private IList<STAMM_ATTRVALDICTIONARY> _STAMM_ATTRVALDICTIONARY;
		/// <summary>
		/// Object counterparts of REC_USER and CHG_USER; as with the other navigation fields, no
		/// code links them to the ID values.
		/// </summary>
		private LBUser _Creator;
		private LBUser _Modifier;

		#endregion

		#region Events
        
		/// <summary>
		/// Raised by SendPropertyChanging before a property's backing field is overwritten, so
		/// handlers can still read the old value.
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raised by SendPropertyChanged after the backing field holds the new value.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// One shared instance with an empty property name, used by the parameterless
		/// SendPropertyChanging so that call allocates nothing; listeners commonly read an empty
		/// name as a change to all properties.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
    
		#region Constructors

		/// <summary>
		/// Creates both collections up front so callers can add items straight away without a null
		/// check.
		/// </summary>
		public STAMM_ATTRVAL()
		{
			_KONFIG_DATALOCAL = new List<LocalAttribute>();
			_STAMM_ATTRVALDICTIONARY = new List<STAMM_ATTRVALDICTIONARY>();
		}

		#endregion
    
		#region Properties
    
		#region STAMM_ATTRVAL_ID

        /// <summary>
        /// Attributwert-ID
        /// </summary>
		[SqlColumn("STAMM_ATTRVAL_ID")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(501)]
		[global::System.ComponentModel.DataAnnotations.KeyAttribute()]
		[global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
		public virtual System.Guid STAMM_ATTRVAL_ID
		{
			// Wire tag 501 ties this value to its protobuf field; the scalar properties use 501 to
			// 511 and the object and list properties 5012 to 5017, and changing a tag breaks
			// reading data written with the old one.
			get { return _STAMM_ATTRVAL_ID; }
			set
			{
			    // Guid equality compares the value, so assigning the same key again raises no
			    // event.
			    if (_STAMM_ATTRVAL_ID != value)
			    {
			        SendPropertyChanging("STAMM_ATTRVAL_ID");	
					_STAMM_ATTRVAL_ID = value;	
					SendPropertyChanged("STAMM_ATTRVAL_ID");
			    }
			}
		}

		#endregion
		#region STAMM_BASE_ID

        /// <summary>
        /// Datensatz ID
        /// </summary>
		[SqlColumn("STAMM_BASE_ID")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(502)]
		public virtual Nullable<System.Guid> STAMM_BASE_ID
		{
			get { return _STAMM_BASE_ID; }
			set
			{
			    // Lifted Nullable comparison: null against null counts as equal and raises
			    // nothing, while going from null to a Guid, or back, counts as a change and raises
			    // both events.
			    if (_STAMM_BASE_ID != value)
			    {
			        SendPropertyChanging("STAMM_BASE_ID");	
					_STAMM_BASE_ID = value;	
					SendPropertyChanged("STAMM_BASE_ID");
			    }
			}
		}

		#endregion
		#region STAMM_ATTRDEF_ID

        /// <summary>
        /// Attributdefinition-ID
        /// </summary>
		[SqlColumn("STAMM_ATTRDEF_ID")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(503)]
		public virtual Nullable<System.Guid> STAMM_ATTRDEF_ID
		{
			get { return _STAMM_ATTRDEF_ID; }
			set
			{
			    // Same rule as the base ID: a change between null and a value, or between two
			    // different Guids, triggers the changing and changed pair.
			    if (_STAMM_ATTRDEF_ID != value)
			    {
			        SendPropertyChanging("STAMM_ATTRDEF_ID");	
					_STAMM_ATTRDEF_ID = value;	
					SendPropertyChanged("STAMM_ATTRDEF_ID");
			    }
			}
		}

		#endregion
		#region MWERT

        /// <summary>
        /// Attributwert
        /// </summary>
		[SqlColumn("MWERT")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(504)]
		[global::System.ComponentModel.DataAnnotations.StringLengthAttribute(120)]
		public virtual string MWERT
		{
			get { return _MWERT; }
			set
			{
			    // String inequality compares contents, so a different instance holding the same
			    // text raises no events, while null and an empty string count as different values.
			    if (_MWERT != value)
			    {
			        // The setter does not enforce the 120-character StringLength; a longer value
			        // is stored and reported as is, and only a validator that reads the attribute
			        // would reject it.
			        SendPropertyChanging("MWERT");	
					_MWERT = value;	
					SendPropertyChanged("MWERT");
			    }
			}
		}

		#endregion
		#region VIEWONLY

        /// <summary>
        /// Nur Darstellung
        /// </summary>
		[SqlColumn("VIEWONLY")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(505)]
		public virtual Nullable<int> VIEWONLY
		{
			get { return _VIEWONLY; }
			set
			{
			    // Nullable int comparison: setting 0 over null counts as a change, since the
			    // lifted operator treats null as unequal to any value.
			    if (_VIEWONLY != value)
			    {
			        SendPropertyChanging("VIEWONLY");	
					_VIEWONLY = value;	
					SendPropertyChanged("VIEWONLY");
			    }
			}
		}

		#endregion
		#region AUSGLEV

        /// <summary>
        /// Ausgleichsebene
        /// </summary>
		[SqlColumn("AUSGLEV")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(506)]
		public virtual Nullable<int> AUSGLEV
		{
			get { return _AUSGLEV; }
			set
			{
			    // Same null-aware comparison as VIEWONLY; only a real change between null and a
			    // number, or between two numbers, fires the events.
			    if (_AUSGLEV != value)
			    {
			        SendPropertyChanging("AUSGLEV");	
					_AUSGLEV = value;	
					SendPropertyChanged("AUSGLEV");
			    }
			}
		}

		#endregion
		#region LFDNR

        /// <summary>
        /// Spalten-ID für Zeile oder Spalte in CL-Stammdatentabelle
        /// </summary>
		[SqlColumn("LFDNR")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(507)]
		[global::System.ComponentModel.DataAnnotations.StringLengthAttribute(10)]
		public virtual string LFDNR
		{
			get { return _LFDNR; }
			set
			{
			    // StringLength of 10 is not checked here either; equal text in a new string
			    // instance raises no events.
			    if (_LFDNR != value)
			    {
			        SendPropertyChanging("LFDNR");	
					_LFDNR = value;	
					SendPropertyChanged("LFDNR");
			    }
			}
		}

		#endregion
		#region REC_DATE

        /// <summary>
        /// Datum Anlage
        /// </summary>
		[SqlColumn("REC_DATE")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(508)]
		public virtual Nullable<System.DateTime> REC_DATE
		{
			get { return _REC_DATE; }
			set
			{
			    // DateTime equality compares ticks only and ignores Kind, so a value with the same
			    // ticks but a different Kind is treated as unchanged and is not stored.
			    if (_REC_DATE != value)
			    {
			        SendPropertyChanging("REC_DATE");	
					_REC_DATE = value;	
					SendPropertyChanged("REC_DATE");
			    }
			}
		}

		#endregion
		#region CHG_DATE

        /// <summary>
        /// Datum Änderung
        /// </summary>
		[SqlColumn("CHG_DATE")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(509)]
		public virtual Nullable<System.DateTime> CHG_DATE
		{
			get { return _CHG_DATE; }
			set
			{
			    // Same ticks-only comparison as REC_DATE, so replacing a local time with an
			    // equal-tick UTC time keeps the old value and raises nothing.
			    if (_CHG_DATE != value)
			    {
			        SendPropertyChanging("CHG_DATE");	
					_CHG_DATE = value;	
					SendPropertyChanged("CHG_DATE");
			    }
			}
		}

		#endregion
		#region REC_USER

        /// <summary>
        /// Anlage durch (User-ID)
        /// </summary>
		[SqlColumn("REC_USER")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(510)]
		public virtual Nullable<System.Guid> REC_USER
		{
			get { return _REC_USER; }
			set
			{
			    // Only the ID is updated; the Creator object is left as it was.
			    if (_REC_USER != value)
			    {
			        SendPropertyChanging("REC_USER");	
					_REC_USER = value;	
					SendPropertyChanged("REC_USER");
			    }
			}
		}

		#endregion
		#region CHG_USER

        /// <summary>
        /// Änderung durch (User-ID)
        /// </summary>
		[SqlColumn("CHG_USER")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(511)]
		public virtual Nullable<System.Guid> CHG_USER
		{
			get { return _CHG_USER; }
			set
			{
			    // Only the ID is updated; the Modifier object is left as it was.
			    if (_CHG_USER != value)
			    {
			        SendPropertyChanging("CHG_USER");	
					_CHG_USER = value;	
					SendPropertyChanged("CHG_USER");
			    }
			}
		}

		#endregion
        #region KONFIG_DATALOCAL

        /// <summary>
		/// List of KONFIG_DATALOCAL
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5012)]
		public virtual IList<LocalAttribute> KONFIG_DATALOCAL
		{
			get { return _KONFIG_DATALOCAL; }
			// Replaces the whole list without any notification or null check; changes made inside
			// the list are not reported by this class either.
			set { _KONFIG_DATALOCAL = value; }
		}

        #endregion
        #region STAMM_ATTRDEF

        /// <summary>
		/// Attributdefinition
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5013)]
		public virtual STAMM_ATTRDEF STAMM_ATTRDEF
		{
			get { return _STAMM_ATTRDEF; }
			set
			{
			    // Reference comparison: a different instance with identical data counts as a
			    // change and raises both events, while re-assigning the same instance raises none.
			    if (!ReferenceEquals(_STAMM_ATTRDEF, value))
			    {
			        // STAMM_ATTRDEF_ID is not updated from the assigned object; the ID and the
			        // reference are kept separately.
			        SendPropertyChanging("STAMM_ATTRDEF");	
					_STAMM_ATTRDEF = value;	
					SendPropertyChanged("STAMM_ATTRDEF");
			    }
			}
		}

        #endregion
        #region STAMM_BASE

        /// <summary>
		/// Tabellen-Entität
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5014)]
		public virtual Element STAMM_BASE
		{
			get { return _STAMM_BASE; }
			set
			{
			    // Same reference rule as STAMM_ATTRDEF; STAMM_BASE_ID is not derived from the
			    // assigned Element.
			    if (!ReferenceEquals(_STAMM_BASE, value))
			    {
			        SendPropertyChanging("STAMM_BASE");	
					_STAMM_BASE = value;	
					SendPropertyChanged("STAMM_BASE");
			    }
			}
		}

        #endregion
        #region STAMM_ATTRVALDICTIONARY

        /// <summary>
		/// List of STAMM_ATTRVALDICTIONARY
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5015)]
		public virtual IList<STAMM_ATTRVALDICTIONARY> STAMM_ATTRVALDICTIONARY
		{
			get { return _STAMM_ATTRVALDICTIONARY; }
			// Like KONFIG_DATALOCAL, the list is swapped silently; the items' STAMM_ATTRVAL back
			// references are not set here.
			set { _STAMM_ATTRVALDICTIONARY = value; }
		}

        #endregion
        #region Creator

        /// <summary>
		/// Anlage durch (User-ID)
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5016)]
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
			    // Reference check only, independent of REC_USER; assigning a user whose ID differs
			    // from REC_USER leaves both values as given.
			    if (!ReferenceEquals(_Creator, value))
			    {
			        SendPropertyChanging("Creator");	
					_Creator = value;	
					SendPropertyChanged("Creator");
			    }
			}
		}

        #endregion
        #region Modifier

        /// <summary>
		/// Änderung durch (User-ID)
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5017)]
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
			    // Reference check only, independent of CHG_USER.
			    if (!ReferenceEquals(_Modifier, value))
			    {
			        SendPropertyChanging("Modifier");	
					_Modifier = value;	
					SendPropertyChanged("Modifier");
			    }
			}
		}

		#endregion

		#endregion
       
		#region Send/Change Event Handlers

		/// <summary>
		/// Reports a change without a property name, reusing the shared empty-name arguments.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
		    // The handler is copied to a local first, so an unsubscribe on another thread between
		    // the null check and the call cannot make the call run on null.
		    PropertyChangingEventHandler eh = PropertyChanging;
		    if (eh != null)
			{
				eh(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called by each property setter before it writes its backing field; allocates fresh event
		/// arguments that carry the property name.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
		    PropertyChangingEventHandler eh = PropertyChanging;
		    if (eh != null)
			{
				eh(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Called by each property setter after the write, with the same name string that was
		/// passed to SendPropertyChanging.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
		    PropertyChangedEventHandler eh = PropertyChanged;
		    if (eh != null)
		    {
		        eh(this, new PropertyChangedEventArgs(propertyName));
		    }
		}

		#endregion
    }

	/// <summary>
	/// Attributwert Wörterbuch
	/// </summary>
	[DataContract(IsReference = true)]
	[Serializable]
	[global::System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_ATTRVALDICTIONARY")]
	[ProtoContract]
	public class STAMM_ATTRVALDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Per-language text rows for one attribute value: SPRACHE names the language and OBJTEXT
		/// holds the text.
		/// </summary>
		private System.Guid _STAMM_ATTRVALDICTIONARY_ID;
		private Nullable<System.Guid> _STAMM_ATTRVAL_ID;
		private string _SPRACHE;
		private string _OBJTEXT;
		private Nullable<System.DateTime> _REC_DATE;
		private Nullable<System.DateTime> _CHG_DATE;
		private Nullable<System.Guid> _REC_USER;
		private Nullable<System.Guid> _CHG_USER;
		/// <summary>
		/// Back reference to the owning attribute value; kept separate from _STAMM_ATTRVAL_ID,
		/// which no code here fills in from it.
		/// </summary>
		private STAMM_ATTRVAL _STAMM_ATTRVAL;
		private LBUser _Creator;
		private LBUser _Modifier;

		#endregion

		#region Events
        
		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Same shared empty-name arguments as in STAMM_ATTRVAL, but a separate static field, since
		/// each class has its own.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
    
		#region Properties
    
		#region STAMM_ATTRVALDICTIONARY_ID

        /// <summary>
        /// Attributwert-Wörterbuch-ID
        /// </summary>
		[SqlColumn("STAMM_ATTRVALDICTIONARY_ID")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(501)]
		[global::System.ComponentModel.DataAnnotations.KeyAttribute()]
		[global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
		public virtual System.Guid STAMM_ATTRVALDICTIONARY_ID
		{
			// Wire tags restart at 501 in this class; tags only need to be unique within one
			// protobuf contract.
			get { return _STAMM_ATTRVALDICTIONARY_ID; }
			set
			{
			    if (_STAMM_ATTRVALDICTIONARY_ID != value)
			    {
			        SendPropertyChanging("STAMM_ATTRVALDICTIONARY_ID");	
					_STAMM_ATTRVALDICTIONARY_ID = value;	
					SendPropertyChanged("STAMM_ATTRVALDICTIONARY_ID");
			    }
			}
		}

		#endregion
		#region STAMM_ATTRVAL_ID

        /// <summary>
        /// Attributwert-ID
        /// </summary>
		[SqlColumn("STAMM_ATTRVAL_ID")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(502)]
		public virtual Nullable<System.Guid> STAMM_ATTRVAL_ID
		{
			get { return _STAMM_ATTRVAL_ID; }
			set
			{
			    // Null-aware Guid comparison; setting this ID does not change the STAMM_ATTRVAL
			    // reference.
			    if (_STAMM_ATTRVAL_ID != value)
			    {
			        SendPropertyChanging("STAMM_ATTRVAL_ID");	
					_STAMM_ATTRVAL_ID = value;	
					SendPropertyChanged("STAMM_ATTRVAL_ID");
			    }
			}
		}

		#endregion
		#region SPRACHE

        /// <summary>
        /// Sprache Objekttext
        /// </summary>
		[SqlColumn("SPRACHE")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(503)]
		[global::System.ComponentModel.DataAnnotations.StringLengthAttribute(15)]
		public virtual string SPRACHE
		{
			get { return _SPRACHE; }
			set
			{
			    // StringLength of 15 is not enforced by the setter; text equality decides whether
			    // events fire.
			    if (_SPRACHE != value)
			    {
			        SendPropertyChanging("SPRACHE");	
					_SPRACHE = value;	
					SendPropertyChanged("SPRACHE");
			    }
			}
		}

		#endregion
		#region OBJTEXT

        /// <summary>
        /// Objekttext
        /// </summary>
		[SqlColumn("OBJTEXT")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(504)]
		[global::System.ComponentModel.DataAnnotations.StringLengthAttribute(255)]
		public virtual string OBJTEXT
		{
			get { return _OBJTEXT; }
			set
			{
			    // The 255-character limit applies only to validation through the attribute; an
			    // equal string with different casing counts as a change, since comparison is
			    // ordinal.
			    if (_OBJTEXT != value)
			    {
			        SendPropertyChanging("OBJTEXT");	
					_OBJTEXT = value;	
					SendPropertyChanged("OBJTEXT");
			    }
			}
		}

		#endregion
		#region REC_DATE

        /// <summary>
        /// Datum Anlage
        /// </summary>
		[SqlColumn("REC_DATE")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(505)]
		public virtual Nullable<System.DateTime> REC_DATE
		{
			get { return _REC_DATE; }
			set
			{
			    // Ticks-only DateTime comparison, as in STAMM_ATTRVAL.
			    if (_REC_DATE != value)
			    {
			        SendPropertyChanging("REC_DATE");	
					_REC_DATE = value;	
					SendPropertyChanged("REC_DATE");
			    }
			}
		}

		#endregion
		#region CHG_DATE

        /// <summary>
        /// Datum Änderung
        /// </summary>
		[SqlColumn("CHG_DATE")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(506)]
		public virtual Nullable<System.DateTime> CHG_DATE
		{
			get { return _CHG_DATE; }
			set
			{
			    if (_CHG_DATE != value)
			    {
			        SendPropertyChanging("CHG_DATE");	
					_CHG_DATE = value;	
					SendPropertyChanged("CHG_DATE");
			    }
			}
		}

		#endregion
		#region REC_USER

        /// <summary>
        /// Anlage durch (User-ID)
        /// </summary>
		[SqlColumn("REC_USER")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(507)]
		public virtual Nullable<System.Guid> REC_USER
		{
			get { return _REC_USER; }
			set
			{
			    if (_REC_USER != value)
			    {
			        SendPropertyChanging("REC_USER");	
					_REC_USER = value;	
					SendPropertyChanged("REC_USER");
			    }
			}
		}

		#endregion
		#region CHG_USER

        /// <summary>
        /// Änderung durch (User-ID)
        /// </summary>
		[SqlColumn("CHG_USER")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(508)]
		public virtual Nullable<System.Guid> CHG_USER
		{
			get { return _CHG_USER; }
			set
			{
			    if (_CHG_USER != value)
			    {
			        SendPropertyChanging("CHG_USER");	
					_CHG_USER = value;	
					SendPropertyChanged("CHG_USER");
			    }
			}
		}

		#endregion
        #region STAMM_ATTRVAL

        /// <summary>
		/// Attributwert
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5009)]
		public virtual STAMM_ATTRVAL STAMM_ATTRVAL
		{
			get { return _STAMM_ATTRVAL; }
			set
			{
			    // Reference comparison; assigning the owner here does not add this row to the
			    // owner's STAMM_ATTRVALDICTIONARY list, so both sides must be set by the caller.
			    if (!ReferenceEquals(_STAMM_ATTRVAL, value))
			    {
			        SendPropertyChanging("STAMM_ATTRVAL");	
					_STAMM_ATTRVAL = value;	
					SendPropertyChanged("STAMM_ATTRVAL");
			    }
			}
		}

        #endregion
        #region Creator

        /// <summary>
		/// Anlage durch (User-ID)
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5010)]
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
			    // Independent of REC_USER; no synchronisation between the object and the ID.
			    if (!ReferenceEquals(_Creator, value))
			    {
			        SendPropertyChanging("Creator");	
					_Creator = value;	
					SendPropertyChanged("Creator");
			    }
			}
		}

        #endregion
        #region Modifier

        /// <summary>
		/// Änderung durch (User-ID)
		/// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
		[ProtoMember(5011)]
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
			    // Independent of CHG_USER; no synchronisation between the object and the ID.
			    if (!ReferenceEquals(_Modifier, value))
			    {
			        SendPropertyChanging("Modifier");	
					_Modifier = value;	
					SendPropertyChanged("Modifier");
			    }
			}
		}

		#endregion

		#endregion
       
		#region Send/Change Event Handlers

		protected virtual void SendPropertyChanging()
		{
		    // Local copy of the delegate guards against a concurrent unsubscribe between check and
		    // call.
		    PropertyChangingEventHandler eh = PropertyChanging;
		    if (eh != null)
			{
				eh(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
		    // Used by every setter in this class before the write, so handlers see the old value.
		    PropertyChangingEventHandler eh = PropertyChanging;
		    if (eh != null)
			{
				eh(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
		    // Same local-copy pattern; raised after the new value is stored, so handlers read the
		    // updated property.
		    PropertyChangedEventHandler eh = PropertyChanged;
		    if (eh != null)
		    {
		        eh(this, new PropertyChangedEventArgs(propertyName));
		    }
		}

		#endregion
    }

	#endregion
}
