/*
 * Holds one configurator formula row: the DatabaseFieldMapping attributes tie it to table
 * FO_FORMEL, and the underscore fields store the raw values. Each property setter follows the same
 * order: compare, raise PropertyChanging, record the original value with the ObjectChangeTracker,
 * assign, then raise PropertyChanged. Raising PropertyChanged also marks the record Modified. The
 * ConfiguratorItem navigation and the ConfiguratorID key keep each other in sync, except while
 * IsDeserializing is set by the serialization hooks. BeginUpdate and EndUpdate nest to pause
 * change tracking during bulk edits, and the collection class ConfiguratorFormulas wraps many
 * formulas in a LeegooBuilderContainer.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// Класс формул конфигуратора
	/// </summary>
	[DataContract]
	[DatabaseTableMapping("FO_FORMEL")]
	public class ConfiguratorFormula: IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// Backing store for ConfiguratorFormulasRepository, filled by the one-argument constructor
		/// or the property setter.
		/// </summary>
		private IConfiguratorFormulasRepository configuratorFormulasRepository;

		/// <summary>
		/// These public fields carry the same mappings as their properties; writing a field
		/// directly skips change notification, original-value recording and the Modified state.
		/// </summary>
		[DatabaseFieldMapping(DbField = "FO_FORMEL_ID", IsPrimaryKey = true)]
		public Guid _FormulaID;
		[DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
		public Guid? _ConfiguratorID;
		[DatabaseFieldMapping(DbField = "NAME")]
		[DatabaseFieldSize(50)]
		public string _Name;
		[DatabaseFieldMapping(DbField = "FORMEL")]
		[DatabaseFieldSize(-1)]
		public string _FormulaText;
		[DatabaseFieldMapping(DbField = "COMMENT_")]
		[DatabaseFieldSize(500)]
		public string _Comment;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		/// <summary>
		/// Unlike the fields above, the two name fields have no DatabaseFieldMapping.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;

		/// <summary>
		/// Строковое представление
		/// </summary>
		public override string ToString()
		{
			// Falls back to object.ToString, which gives the type name, when Name is null.
			return Name ?? base.ToString();
		}
		/// <summary>
		/// Описание
		/// </summary>
		public string Description => Comment;

		public ConfiguratorFormula()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor first, then stores the repository.
		/// </summary>
		public ConfiguratorFormula(IConfiguratorFormulasRepository configuratorFormulasRepository) : this()
		{
			ConfiguratorFormulasRepository = configuratorFormulasRepository;
		}

		/// <summary>
		/// Репозиторий формул конфигуратора
		/// </summary>
		public IConfiguratorFormulasRepository ConfiguratorFormulasRepository
		{
			get
			{
				return configuratorFormulasRepository;
			}
			set
			{
				configuratorFormulasRepository = value;
			}
		}

		/// <summary>
		/// Ключ
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "FO_FORMEL_ID", IsPrimaryKey = true)]
		public Guid FormulaID { 
			get { return _FormulaID; }
			set {
				// PropertyChanging is raised before the key check, and no original value is
				// recorded for the key; for example, a new record in the Added state may take a
				// key, while a tracked Unchanged record throws here.
				if (_FormulaID != value)
				{
					SendPropertyChanging("FormulaID");
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'FormulaID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_FormulaID = value;
					SendPropertyChanged("FormulaID");
				}
			}
		}
		/// <summary>
		/// Ссылка на конфигуратор
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
		public Guid? ConfiguratorID { 
			get { return _ConfiguratorID; }
			set {
				if (_ConfiguratorID != value)
				{
					SendPropertyChanging("ConfiguratorID");
					// Recorded before the assignment so that the tracker keeps the value from
					// before the change.
					ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
					// While deserializing, the key is restored without touching the navigation
					// reference read from the stream.
					if (!IsDeserializing)
					{
						// Changing the key from A to B while the item still points to A clears the
						// item; its setter then calls this setter with null, which briefly stores
						// null, and the write below finally stores B.
						if (ConfiguratorItem != null && ConfiguratorItem.ConfiguratorID != value)
						{
							ConfiguratorItem = null;
						}
					}
					_ConfiguratorID = value;
					SendPropertyChanged("ConfiguratorID");
				}
			}
		}
		/// <summary>
		/// Имя формулы
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "NAME")]
		[DatabaseFieldSize(50)]
		public string Name { 
			get { return _Name; }
			set {
				if (_Name != value)
				{
					SendPropertyChanging("Name");
					ChangeTracker.RecordOriginalValue("Name", _Name);
					_Name = value;
					SendPropertyChanged("Name");
				}
			}
		}
		/// <summary>
		/// Текст формулы
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "FORMEL")]
		[DatabaseFieldSize(-1)]
		public string FormulaText { 
			get { return _FormulaText; }
			set {
				if (_FormulaText != value)
				{
					SendPropertyChanging("FormulaText");
					ChangeTracker.RecordOriginalValue("FormulaText", _FormulaText);
					_FormulaText = value;
					SendPropertyChanged("FormulaText");
				}
			}
		}
		/// <summary>
		/// Комментарий
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "COMMENT_")]
		[DatabaseFieldSize(500)]
		public string Comment { 
			get { return _Comment; }
			set {
				if (_Comment != value)
				{
					SendPropertyChanging("Comment");
					ChangeTracker.RecordOriginalValue("Comment", _Comment);
					_Comment = value;
					SendPropertyChanged("Comment");
				}
			}
		}
		/// <summary>
		/// Дата создания
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate { 
			get { return _CreateDate; }
			set {
				if (_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}
		/// <summary>
		/// Дата последней модификации
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate { 
			get { return _ModifyDate; }
			set {
				if (_ModifyDate != value)
				{
					SendPropertyChanging("ModifyDate");
					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}
		/// <summary>
		/// Создатель
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator { 
			get { return _Creator; }
			set {
				if (_Creator != value)
				{
					SendPropertyChanging("Creator");
					ChangeTracker.RecordOriginalValue("Creator", _Creator);
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		/// <summary>
		/// Модификатор
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier { 
			get { return _Modifier; }
			set {
				if (_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		/// <summary>
		/// ФИО создателя
		/// </summary>
		[DataMember]
		public string CreatorName { 
			get { return _CreatorName; }
			set {
				if (_CreatorName != value)
				{
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					SendPropertyChanged("CreatorName");
				}
			}
		}
		/// <summary>
		/// ФИО модификатора
		/// </summary>
		[DataMember]
		public string ModifierName { 
			get { return _ModifierName; }
			set {
				if (_ModifierName != value)
				{
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
		}
		/// <summary>
		/// Navigation backing field; it has no DataMember or field mapping, so only the key travels
		/// with the data.
		/// </summary>
		private ConfiguratorItem _ConfiguratorItem;
		/// <summary>
		/// Свойство навигации на конфигуратор
		/// </summary>
		public virtual ConfiguratorItem ConfiguratorItem
		{
			get { return _ConfiguratorItem; }
			set
			{
				// Reference comparison, so a different instance with equal data still counts as a
				// change.
				if (!ReferenceEquals(_ConfiguratorItem, value))
				{
					SendPropertyChanging("ConfiguratorItem");
					var oldValue = _ConfiguratorItem;
					_ConfiguratorItem = value;
					// sync the foreign key
					if (!IsDeserializing)
					{
						// The key follows the navigation: an item copies its ConfiguratorID here,
						// and null clears the key.
						if (ConfiguratorItem != null)
	               		{
		               		ConfiguratorID = _ConfiguratorItem.ConfiguratorID;
	               		}
	               		else
	               		{
							ConfiguratorID = default(Guid?);
	               		}
	               		// register the original value with the change tracker (if not already registered)
	               		if (ChangeTracker.ChangeTrackingEnabled)
	               		{
							// If the new item is the recorded original, the entry is removed so
							// the reference no longer counts as changed; otherwise the previous
							// item is recorded as the original.
							if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem") 
 								&& (ChangeTracker.OriginalValues["ConfiguratorItem"] == ConfiguratorItem))
		                      {
		           						// Restored back to original value.
		                      		ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
		                   	}
		                   	else
		                  	{
		                      		// Change
								ChangeTracker.RecordOriginalValue("ConfiguratorItem", oldValue);
		                   	}
		                   	// A newly attached item whose tracking is off has StartTracking called
		                   	// on it, so that its own edits are tracked as well.
		                   	if (ConfiguratorItem != null && !ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled)
		                   	{
		                    		ConfiguratorItem.StartTracking();
		                   	}
	               		}
				}
					// Uses the navigation variant, which does not set Modified; any state change
					// comes from the ConfiguratorID assignment above.
					SendNavigationPropertyChanged("ConfiguratorItem");
				}
			}
		}

		/// <summary>
		/// Свойство события изменения активной записи
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Explicit accessors over a private event let the Send methods invoke the handlers
			// directly.
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Вызов события изменения записи
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// Any property change moves a record from a state other than Added or Deleted to
			// Modified; an Added record stays Added, so it is still inserted rather than updated.
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Вызов события изменение записи
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Свойство события изменения записи
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;

		/// <summary>
		/// Вызов события изменения записи
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			// Only notifies listeners; the tracker state is left unchanged.
			if ((_propertyChanging != null))
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		private ObjectChangeTracker _changeTracker;
		/// <summary>
		/// Cвойство отслеживания изменений записи
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker { 
			get 
			{	
				// The tracker is created lazily on first access and is subscribed to state changes
				// right away.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker; 
			}
			set
			{
				// The old tracker is unsubscribed before being replaced, so it can no longer call
				// back into this record.
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}
				_changeTracker = value;
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
			}
		}

		/// <summary>
		/// Обработчик изменения статуса записи
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
			}
		}

		/// <summary>
		/// Отключаем отслеживание вложенных туда, что бы при сериализации в том
		/// числе и для веба, не тянуло изменения вложенных объектов
		/// </summary>
		/// <param name="context"></param>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Without a tracker nothing has been recorded; returning early avoids creating one
			// through the ChangeTracker getter.
			if (_changeTracker == null)
				return;
			// Keys are gathered first and removed after the loop, so the collection is not changed
			// while it is being enumerated.
			var ss = new List<string>();
			foreach (var originalValue in ChangeTracker.OriginalValues)
			{
				// Only originals that are tracked objects, such as a previous ConfiguratorItem,
				// are dropped; scalar originals such as Name are kept.
				if (originalValue.Value is IObjectWithChangeTracker)
				{
					ss.Add(originalValue.Key);
				}
			}
			ss.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}

		/// <summary>
		/// Свойство сострояния дессериализации
		/// </summary>
		protected bool IsDeserializing
		{
			// The setter is private, so only the deserialization hooks toggle this flag.
			get; private set;
		}

		/// <summary>
		/// Метод выполняющий действия перед десериализацией
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// Set before members are read, so the setters called during deserialization skip
			// navigation sync.
			IsDeserializing = true;
		}

		/// <summary>
		/// Метод выполняющий действия после десериализации
		/// </summary>
		/// <param name="context"></param>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// The tracker is created here if the stream did not carry one; the owner link is set
			// again because it is not part of the serialized data.
			ChangeTracker.Owner = this;
			// The flag is cleared only after the owner is restored, and tracking is then enabled
			// whatever state the stream carried.
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Nesting depth of BeginUpdate calls; zero means no bulk update is running.
		/// </summary>
		private int lockUpdate = 0;
		/// <summary>
		/// Tracking flag saved by the outermost BeginUpdate.
		/// </summary>
		private bool oldChangeTrackingEnabled;

		/// <summary>
		/// Метод начала массового обновления параметров записи
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Only the outermost call saves the flag and stops tracking. For example, Begin,
			// Begin, End, End moves the counter 0→1→2→1→0, and tracking is restored only at the
			// last End.
			if (lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
	        	this.StopTracking();
			}
		}

		/// <summary>
		/// Метод окончания массового обновления параметров записи
		/// </summary>
		public virtual void EndUpdate()
		{
			if (--lockUpdate == 0)
			{
        		// Restores the flag saved by the outermost BeginUpdate rather than turning
        		// tracking on unconditionally.
        		this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
	        }
		}
	
		/// <summary>
		/// Метод возвращает состояние записи массового обновления
		/// </summary>
		public bool IsLockUpdate => (lockUpdate != 0);
	}

	/// <summary>
	/// Класс коллекции формул конфигуратора
	/// </summary>
	public class ConfiguratorFormulas : LeegooBuilderContainer<ConfiguratorFormula>
	{
		/// <summary>
		/// Typed container of formulas; the constructors with an argument forward it to the
		/// matching base constructor.
		/// </summary>
		public ConfiguratorFormulas()
		{
		}

		public ConfiguratorFormulas(List<ConfiguratorFormula> list) : base(list)
		{
		}

		public ConfiguratorFormulas(IEnumerable<ConfiguratorFormula> collection) : base(collection)
		{
		}
	}
}
