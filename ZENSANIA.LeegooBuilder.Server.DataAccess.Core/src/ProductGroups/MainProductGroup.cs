using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{
	/// <summary>
	/// Object representation of the database table MainProductGroup
	/// </summary>
	[DataContract]
	[IsScriptRelevant]
	public class MainProductGroup : IIsExpanded, INotifyPropertyChanged
    {
		#region Members

		[DataMember]
		public global::System.Nullable<int> Code { get; set; }

		[DataMember]
		public string Text { get; set; }

		[DataMember]
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups.ProductGroups ProductGroups { get; private set; }
		#endregion

		#region IIsExpanded Members

		/// <summary>
		/// Backing field for IsExpanded; not a data member, so the expansion state is never
		/// serialized and a received group always starts collapsed.
		/// </summary>
		bool _IsExpanded;
		public bool IsExpanded
		{
			get { return _IsExpanded; }
			set
			{
				// Raises PropertyChanged only on an actual change, so setting the same value twice
				// notifies listeners once.
				if (_IsExpanded != value)
				{
					_IsExpanded = value;
					this.SendPropertyChanged("IsExpanded");
				}
			}
		}
		#endregion
		public MainProductGroup()
        {
			// Always created here so ProductGroups is never null on a new instance; the setter is
			// private, so callers fill this collection rather than replace it.
			this.ProductGroups = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups.ProductGroups();
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		event global::System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			// PropertyChanged is implemented explicitly, so subscribers must go through an
			// INotifyPropertyChanged reference to attach.
			add => _propertyChanged += value;

			remove => _propertyChanged -= value;
		}

		/// <summary>
		/// The backing object for the event PropertyChanged
		/// </summary>
		private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Raises a change notification indicating the property has been changed.
		/// </summary>
		/// <param name="propertyName">The name of the property that was changed.</param>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raises a change notification indicating the navigation property has been changed.
		/// </summary>
		/// <param name="propertyName">The name of the navigation property that was changed.</param>
		protected virtual void SendNavigationPropertyChanged(string propertyName)
		{
			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}

	/// <summary>
	/// A class representing a collection of MainProductGroup objects
	/// </summary>
	[CollectionDataContract, IsScriptRelevant]
	public class MainProductGroups : ObservableCollection<MainProductGroup> 
	{
		public MainProductGroups() : base() { }
	}
}
