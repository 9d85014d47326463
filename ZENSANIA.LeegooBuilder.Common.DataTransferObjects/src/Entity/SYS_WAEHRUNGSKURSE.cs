using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	/// <summary>
	/// There are no comments for SYS_WAEHRUNGSKURSE in the schema.
	/// </summary>
                                                                        	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable()]
	[SqlTable ("SYS_WAEHRUNGSKURSE")]
	[System.Runtime.Serialization.DataContract(IsReference = true)]
	[ProtoBuf.ProtoContractAttribute]
	public class SYS_WAEHRUNGSKURSE : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private Fields	
		private Guid _SYS_WAEHRUNGSKURSE_ID;
		
		private DateTime? _DATUMVON;
		
		private DateTime? _DATUMBIS;
		
		private string _CURBASIS;
		
		private string _CURZIEL;
		
		private double? _KURS;
		
		private double? _KURS1;
		
		private DateTime? _REC_DATE;
		
		private DateTime? _CHG_DATE;
		
		private Guid? _REC_USER;
		
		private Guid? _CHG_USER;
		
		private double? _KURS2;
		
		private double? _KURS3;
		
		private LBUser _Creator;
		private LBUser _Modifier;
        
        #endregion
		public SYS_WAEHRUNGSKURSE()
		{
		}
	
		#region Public Properties
			

				/// <summary>
				///  
				/// </summary>
				[SqlColumn("SYS_WAEHRUNGSKURSE_ID")]
			[global::ProtoBuf.ProtoMember(501)]
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required]
				[System.Runtime.Serialization.DataMember]
				public virtual Guid SYS_WAEHRUNGSKURSE_ID
				{
			get { return _SYS_WAEHRUNGSKURSE_ID; }
			set {
                if (_SYS_WAEHRUNGSKURSE_ID != value)
                {
					SendPropertyChanging("SYS_WAEHRUNGSKURSE_ID");
					_SYS_WAEHRUNGSKURSE_ID = value;
					SendPropertyChanged("SYS_WAEHRUNGSKURSE_ID");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("DATUMVON")]
			[global::ProtoBuf.ProtoMember(502)]
				[System.Runtime.Serialization.DataMember]
				public virtual DateTime? DATUMVON
				{
			get { return _DATUMVON; }
			set {
                if (!Nullable.Equals(_DATUMVON, value))
                {
					SendPropertyChanging("DATUMVON");
					_DATUMVON = value;
					SendPropertyChanged("DATUMVON");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("DATUMBIS")]
			[global::ProtoBuf.ProtoMember(503)]
				[System.Runtime.Serialization.DataMember]
				public virtual DateTime? DATUMBIS
				{
			get { return _DATUMBIS; }
			set {
                if (!Nullable.Equals(_DATUMBIS, value))
                {
					SendPropertyChanging("DATUMBIS");
					_DATUMBIS = value;
					SendPropertyChanged("DATUMBIS");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("CURBASIS")]
			[global::ProtoBuf.ProtoMember(504)]
		[System.ComponentModel.DataAnnotations.StringLength(5)]
				[System.Runtime.Serialization.DataMember]
				public virtual string CURBASIS
				{
			get { return _CURBASIS; }
			set {
                if (_CURBASIS != value)
                {
					SendPropertyChanging("CURBASIS");
					_CURBASIS = value;
					SendPropertyChanged("CURBASIS");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("CURZIEL")]
			[global::ProtoBuf.ProtoMember(505)]
		[System.ComponentModel.DataAnnotations.StringLength(5)]
				[System.Runtime.Serialization.DataMember]
				public virtual string CURZIEL
				{
			get { return _CURZIEL; }
			set {
                if (_CURZIEL != value)
                {
					SendPropertyChanging("CURZIEL");
					_CURZIEL = value;
					SendPropertyChanged("CURZIEL");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("KURS")]
			[global::ProtoBuf.ProtoMember(506)]
				[System.Runtime.Serialization.DataMember]
				public virtual double? KURS
				{
			get { return _KURS; }
			set {
			    if (Nullable.Equals(_KURS, value) == false)
                {
	                SendPropertyChanging("KURS");
	                _KURS = value;
	                SendPropertyChanged("KURS");
	            } }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("KURS1")]
			[global::ProtoBuf.ProtoMember(507)]
				[System.Runtime.Serialization.DataMember]
				public virtual double? KURS1
				{
			get { return _KURS1; }
			set {
			    if (Nullable.Equals(_KURS1, value) == false)
                {
	                SendPropertyChanging("KURS1");
	                _KURS1 = value;
	                SendPropertyChanged("KURS1");
	            } }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("REC_DATE")]
			[global::ProtoBuf.ProtoMember(508)]
				[System.Runtime.Serialization.DataMember]
				public virtual DateTime? REC_DATE
				{
			get { return _REC_DATE; }
			set {
                if (!Nullable.Equals(_REC_DATE, value))
                {
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("CHG_DATE")]
			[global::ProtoBuf.ProtoMember(509)]
				[System.Runtime.Serialization.DataMember]
				public virtual DateTime? CHG_DATE
				{
			get { return _CHG_DATE; }
			set {
                if (!Nullable.Equals(_CHG_DATE, value))
                {
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("REC_USER")]
			[global::ProtoBuf.ProtoMember(510)]
				[System.Runtime.Serialization.DataMember]
				public virtual Guid? REC_USER
				{
			get { return _REC_USER; }
			set {
                if (!Nullable.Equals(_REC_USER, value))
                {
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("CHG_USER")]
			[global::ProtoBuf.ProtoMember(511)]
				[System.Runtime.Serialization.DataMember]
				public virtual Guid? CHG_USER
				{
			get { return _CHG_USER; }
			set {
                if (!Nullable.Equals(_CHG_USER, value))
                {
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("KURS2")]
			[global::ProtoBuf.ProtoMember(512)]
				[System.Runtime.Serialization.DataMember]
				public virtual double? KURS2
				{
			get { return _KURS2; }
			set {
			    if (Nullable.Equals(_KURS2, value) == false)
                {
	                SendPropertyChanging("KURS2");
	                _KURS2 = value;
	                SendPropertyChanged("KURS2");
	            } }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("KURS3")]
			[global::ProtoBuf.ProtoMember(513)]
				[System.Runtime.Serialization.DataMember]
				public virtual double? KURS3
				{
			get { return _KURS3; }
			set {
			    if (Nullable.Equals(_KURS3, value) == false)
                {
	                SendPropertyChanging("KURS3");
	                _KURS3 = value;
	                SendPropertyChanged("KURS3");
	            } }
		}
		
				[global::ProtoBuf.ProtoMember(5014)]
				[System.Runtime.Serialization.DataMember]
				public virtual LBUser Creator
				{
			get { return _Creator; }
			set {
                if (_Creator != value)
                {
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				} }
		}
				
		[global::ProtoBuf.ProtoMember(5015)]
				[System.Runtime.Serialization.DataMember]
				public virtual LBUser Modifier
				{
			get { return _Modifier; }
			set {
                if (_Modifier != value)
                {
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				} }
		}
		#endregion

	#region INotifyPropertyChanged Members
	
	#pragma warning disable 0067
	public virtual event PropertyChangingEventHandler PropertyChanging;
	public virtual event PropertyChangedEventHandler PropertyChanged;
	#pragma warning restore 0067
	
	private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	
	protected virtual void SendPropertyChanging() {
			PropertyChangingEventHandler temp = PropertyChanging;
			if (temp != null) {
                temp(this, emptyChangingEventArgs);
            }
		}
	
	protected virtual void SendPropertyChanging(string propertyName)
	{
		PropertyChangingEventHandler temp = PropertyChanging;
		if (temp != null) {
	        temp(this, new PropertyChangingEventArgs(propertyName));
	    }
	}
	
	protected virtual void SendPropertyChanged(string propertyName)
	{
		PropertyChangedEventHandler temp = PropertyChanged;
		if (temp != null) {
	        temp(this, new PropertyChangedEventArgs(propertyName));
	    }
	}
	#endregion
	}
}
