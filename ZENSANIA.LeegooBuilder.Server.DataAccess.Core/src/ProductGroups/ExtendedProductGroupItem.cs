/*
 * Extends a product group item with per-language system codes, an element count, an optional
 * target group for a move and a currently selected system code. Description looks up the text for
 * one language in SysCodes. The current system code is swapped while change tracking is switched
 * off, and the tracking setting that was in force before is put back afterwards.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    
	/// <summary>
	/// This class represents an item from the collection of extended product groups.
	/// </summary>
    [IsScriptRelevant]
    [DataContract()]
    public class ExtendedProductGroupItem : ProductGroupItem, INotifyDataErrorInfo
    {

        public ExtendedProductGroupItem()
            : base()
        {
            SysCodes = new SysCodes();
        }

        [DataMember()]
        public SysCodes SysCodes { get; private set; }

        [DataMember()]
        public int NumberOfElements { get; set; }

        [DataMember()]
        public Guid? MoveToProductGroupID { get; set; }

        SysCodeItem _CurrentSysCodeItem;
        public SysCodeItem CurrentSysCodeItem 
        {
            get
            { return _CurrentSysCodeItem;  }
            set 
            {
                if (!object.ReferenceEquals(_CurrentSysCodeItem, value))
                {
                    // The earlier flag is saved and restored rather than set to true, so an item
                    // whose tracking was already off stays off after the swap.
                    var oldChangeTrackingEnabled = ChangeTracker.ChangeTrackingEnabled;
                    ChangeTracker.ChangeTrackingEnabled = false;
                    SendPropertyChanging("CurrentSysCodeItem");
                    _CurrentSysCodeItem = value;
                    SendPropertyChanged("CurrentSysCodeItem");
                    ChangeTracker.ChangeTrackingEnabled = oldChangeTrackingEnabled;
                }
            }
        }

        public string Description(string language)
        {
            if (SysCodes == null)
                return null;
            // SingleOrDefault expects at most one entry per language: no match gives null, and two
            // entries with the same language throw InvalidOperationException. With entries for
            // "de" and "en", Description("de") returns the "de" text.
            var sysCode = SysCodes.SingleOrDefault(x => x.Language == language);
            if (sysCode != null)
                return sysCode.Text;
            else
            {
                return null;
            }

            
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public global::System.Collections.IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        public bool HasErrors
        {
            get
           {
               return false;
           }
        }
    }
}
