using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using PrismCompatibility;
using System.Runtime.Serialization;
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses
{
	/// <summary>
	/// Information about a configuration item that is shown in the pricelist.
	/// </summary>
	[DataContract]
	public class PriceListItemInfo : ConstructionKitItemInfoBase
	{

        /// <summary>
        /// Backing fields for the bindable properties below; every setter raises a change
        /// notification by property name, so each name string passed to SendPropertyChanged must
        /// match its property exactly.
        /// </summary>
        private Guid _componentID;
        private bool _isSelected;
        private string _position;
        private int _index;
        private string _status;
        private double _quantity;
        private bool _wasSelected;
        private bool _isTitle;
        private bool _isValid;
        private bool _isManuallySet;
        private bool _isSetByLogic;
        private bool _isSetByProgramEvent;
        private List<double?> _prices;
        private List<string> _texts;
        private bool _isReadOnly;
		private string _reasonForReadOnly;
        private ConstructionKitItem _constructionKitItem;

        /// <summary>
        /// A null configuration item is accepted and leaves ComponentID at Guid.Empty.
        /// </summary>
        public PriceListItemInfo(ConfigurationItem configurationItem): base()
		{
			if(configurationItem != null)
			{
				ComponentID = configurationItem.ComponentID;
			}

            // Prices and Texts start as null rather than empty lists, so readers must handle null;
            // Price and Text below already do.
            Prices = null;
			Texts = null;
		}

		public PriceListItemInfo()
		{
            Prices = null;
			Texts = null;
		}



        /// <summary>
        /// Unlike IsSelected, this setter and most others below raise a change notification even
        /// when the value is unchanged.
        /// </summary>
        [DataMember]
		  public Guid ComponentID
        {
            set
            {
                _componentID = value;
                SendPropertyChanged("ComponentID");
            }
            get
            {
                return _componentID;
            }
        }



        /// <summary>
        /// Indicates whether the item is selected in the pricelist.
        /// </summary>
        [DataMember]
		  public bool IsSelected
        {
            set
            {
                // Only IsSelected skips the notification when the value does not change, so
                // reassigning the same selection triggers no handlers.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    SendPropertyChanged("IsSelected");
                }
            }
            get
            {
                return _isSelected;
            }
        }

        /// <summary>
        /// The position of the item in the pricelist.
        /// </summary>
        [DataMember]
		  public string Position
        {
            set
            {
                _position = value;
               
                SendPropertyChanged("Position");
            }
            get
            {
                return _position;
            }
        }



        /// <summary>
        /// The index of the item in the pricelist.
        /// </summary>
        [DataMember]
		  public int Index
        {
            set
            {
                _index = value;
                SendPropertyChanged("Index");
            }
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Calc position.
        /// </summary>
        public int AbsolutePosition
        {
            get
            {
                return Index;
            }
        }




        /// <summary>
        /// The status of the assigned configuration item in the pricelist.
        /// </summary>
        [DataMember]
		  public string Status
        {
            set
            {
                _status = value;
                SendPropertyChanged("Status");
            }
            get
            {
                return _status;
            }
        }



        /// <summary>
        /// The quantity of the assigned configuration item in the pricelist.
        /// </summary>
        [DataMember]
		  public double Quantity
        {
            set
            {
                _quantity = value;
                SendPropertyChanged("Quantity");
            }
            get
            {
                return _quantity;
            }
        }

        /// <summary>
        /// Indicate, if item was selected before - in sense of MMW-Conflict selection.
        /// </summary>
        [DataMember]
		  public bool WasSelected
        {
            set
            {
                _wasSelected = value;
                SendPropertyChanged("WasSelected");
            }
            get
            {
                return _wasSelected;
            }
        }






        /// <summary>
        /// Indicates whether the item is of type title (only a title caption).
        /// </summary>
        [DataMember]
		  public bool IsTitle
        {
            set
            {
                _isTitle = value;
                SendPropertyChanged("IsTitle");
            }
            get
            {
                return _isTitle;
            }
        }

        /// <summary>
        /// Indicates whether the item is valid.
        /// </summary>
        [DataMember]
		  public bool IsValid
        {
            set
            {
                _isValid = value;
                SendPropertyChanged("IsValid");
            }
            get
            {
                return _isValid;
            }
        }

        /// <summary>
        /// Is set by hand.
        /// </summary>
        [DataMember]
		  public bool IsManuallySet
        {
            set
            {
                _isManuallySet = value;
                SendPropertyChanged("IsManuallySet");
            }
            get
            {
                return _isManuallySet;
            }
        }

        /// <summary>
        /// Is set by logic.
        /// </summary>
        [DataMember]
		  public bool IsSetByLogic
        {
            set
            {
                _isSetByLogic = value;
                SendPropertyChanged("IsSetByLogic");
            }
            get
            {
                return _isSetByLogic;
            }
        }

        /// <summary>
        /// Is set by programming.
        /// </summary>
        [DataMember]
		  public bool IsSetByProgramEvent
        {
            set
            {
                _isSetByProgramEvent = value;
                SendPropertyChanged("IsSetByProgramEvent");
            }
            get
            {
                return _isSetByProgramEvent;
            }
        }


        /// <summary>
        /// The prices of the assigned configuration item in the pricelist.
        /// </summary>
        public List<double?> Prices
        {
            set
            {
                _prices = value;
                SendPropertyChanged("Prices");
            }
            get
            {
                return _prices;
            }
        }


        /// <summary>
        /// The price of the assigned configuration item in the pricelist.
        /// </summary>
        public double? Price
        {
            get
            {
                // An empty or null list yields 0.0 rather than null; only a null first entry makes
                // this return null. For example, [null, 5.0] gives null, and an empty list gives
                // 0.0.
                return Prices?.Count > 0 ? Prices?.First() : 0.0;
            }
        }

        /// <summary>
        /// The texts of the assigned configuration item in the pricelist.
        /// </summary>
        public List<string> Texts
        {
            set
            {
                _texts = value;
                SendPropertyChanged("Texts");
            }
            get
            {
                return _texts;
            }
        }


        /// <summary>
        /// The text of the assigned configuration item in the pricelist.
        /// </summary>
        public string Text
        {
            get
            {
                // Returns an empty string when the list is null or empty; a null first entry is
                // passed through as null.
                return Texts?.Count > 0 ? Texts?.First() : string.Empty;
            }

        }
        
        /// <summary>
        /// Is pricelist item readonly, i.e. set by rule and cannot be updated on ui or manuel updates occur
        /// </summary>
        public bool IsReadOnly
        {
	        set
	        {
	            _isReadOnly = value;
	            SendPropertyChanged("IsReadOnly");
	        }
	        get
	        {
	            return _isReadOnly;
	        }
        }

        /// <summary>
        /// Reason field with whether pricelistitem is candidate for ReadOnly
        /// </summary>
        public string ReasonForReadOnly
        {
	        set
	        {
	            _reasonForReadOnly = value;
	            SendPropertyChanged("ReasonForReadOnly");
	        }
	        get
	        {
	            return _reasonForReadOnly;
	        }
        }


        /// <summary>
        /// Link on the construction kit item.
        /// </summary>
        public ConstructionKitItem ConstructionKitItem
        {
	        get
	        {
	            return _constructionKitItem;
	        }
	        set
	        {
	            _constructionKitItem = value;
	            SendPropertyChanged("ConstructionKitItem");
	        }
        }


 
        /// <summary>
        /// Within the PricelistManager, we again make the updated configurationitem available.
        /// If this is not done, any changes made there cannot be updated on the construction kit tree or the pricelist.
        /// This also ensures that both views (tree or pricelist) can make changes to existing configitem
        /// without having to explicitly update the other view before.
        /// </summary>
        /// <param name="constructionKitTreeItemSource"></param>
		public override void AssignFromConstructionKitItem(ConstructionKitItem constructionKitTreeItemSource)
        {
            // The base class copies its shared fields first; the list-specific fields are then
            // taken from the same source object.
            base.AssignFromConstructionKitItem(constructionKitTreeItemSource);

            // The source must not be null, because it is dereferenced here without a check.
            Status = constructionKitTreeItemSource.Status;
            // The explicit cast converts the source quantity to the double used here.
            Quantity = (double)constructionKitTreeItemSource.Quantity;
            IsTitle = constructionKitTreeItemSource.IsTitle;
			// The live source object is kept as a reference, not copied, so the tree and the price
			// list both operate on the same item.
			ConstructionKitItem = constructionKitTreeItemSource;
        }

        /// <summary>
        /// Tell me what is the source table.
        /// </summary>
        public Origin ConfigurationItemOrigin
        {
            // Not a DataMember and raises no change notification; it is set only in local code.
            get;
            set;
        }

        /// <summary>
        /// modal verb of components (normal fb for mmw parts, etc..) 
        /// </summary>
        public ModalVerb ModalVerb
        {
            get;
            set;
        }
        

	}
}
