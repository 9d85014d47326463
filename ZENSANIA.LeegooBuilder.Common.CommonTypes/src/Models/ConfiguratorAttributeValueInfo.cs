/*
 * Describes one value of a configurator attribute, exchanged through data contract serialization,
 * with selection and visibility state and an optional image. Setting IsSelected stores the flag
 * and then raises IsSelectedChanged, so subscribers can react to selection edits. IsVisible and
 * ImageContainer are computed on each read and are not data members. The image is resolved through
 * a lookup function passed to the constructor and keyed by ImageID. DataContractSerializer does
 * not run constructors, so on a deserialized instance the lookup is null and ImageContainer yields
 * null.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ConfiguratorAttributeValueInfo: IConfiguratorAttributeValueInfo
    {
        /// <summary>
        /// Backing field for IsSelected, kept separate so the setter can raise the change event
        /// after storing.
        /// </summary>
        private bool _isSelected;

        [DataMember]
        public string AttributeValue
        {
            get;
            set;
        }

        [DataMember]
        public bool IsSelectable
        {
            get;
            set;
        }

        [DataMember]
        public bool IsNotMultiSelectable
        {
            get;
            set;
        }

        [DataMember]
        public Guid? ConfiguratorAttributeValueID 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Raised on every assignment to IsSelected, even one that keeps the same value; the sender
        /// is this instance and the event args are null.
        /// </summary>
        public event EventHandler IsSelectedChanged;

        [DataMember]
        public bool IsSelected
        {
            get 
            { 
                return _isSelected; 
            }

            set
            {
                // The new value is stored before the event fires, so a handler that reads
                // IsSelected sees the updated state.
                _isSelected = value;
                if (IsSelectedChanged != null)
                {
                    IsSelectedChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Lists and combo boxes show the raw AttributeValue, not LocalizedAttributeValue.
        /// </summary>
        public override string ToString()
        {
            return AttributeValue;
        }

        /// <summary>
        /// Not a data member, so it is not carried through serialization and must be filled on the
        /// receiving side.
        /// </summary>
        public string LocalizedAttributeValue { get; set; }

        public bool IsVisible
        {
            get
            {
                // A value that is selected but no longer selectable stays visible, so a current
                // choice is not hidden from view.
                return IsSelectable || IsSelected;
            }
        }

        [DataMember]
        public int? SequentialNumber { get; set; }

        [DataMember]
        public Guid? ImageID { get; set; }

        public ImageContainer ImageContainer
        {
            get 
            {
                // Both checks are required: with no ImageID or no lookup the result is null, and
                // the lookup runs again on every read without caching.
                if (ImageID.HasValue && _getImageContainer != null)
                    return _getImageContainer(ImageID.Value);

                return null;
            }
        }

        private readonly Func<Guid,ImageContainer> _getImageContainer;

        [DataMember]
        public bool IsSpecialValue { get; set; }

        /// <summary>
        /// The lookup may be null, in which case ImageContainer always returns null.
        /// </summary>
        public ConfiguratorAttributeValueInfo(Func<Guid, ImageContainer> getImageContainer)
        {
            _getImageContainer = getImageContainer;
        }
    }
}
