/*
 * Describes one stored image for data binding and serialization. Only ImageId, Description, Format
 * and Resolution are data members; ImageContainer and Category are not serialized. Change
 * notification is raised only for Description and ImageContainer, through a PropertyChanged event
 * that forwards to a private event field.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ImageInfo : INotifyPropertyChanged 
    {
        private string description;
        [DataMember]
        public Guid ImageId { get; set; }

        [DataMember]
        public string Description
        {
            get { return description;}
            set
            {
                description = value;
                SendPropertyChanged("Description");
            }
        }

        [DataMember]
        public string Format { get; set; }

        [DataMember]
        public string Resolution { get; set; }

        private ImageContainer _imageContainer;
        public ImageContainer ImageContainer
        {
            get { return _imageContainer; }
            set
            {
                _imageContainer = value;
                SendPropertyChanged("ImageContainer");
            }
        }

        public Guid Category { get; set; }
        #region INotifyPropertyChanged
        private event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Both setters pass the property name explicitly, so the CallerMemberName default is not
        /// used by them. With no handler attached, nothing is raised.
        /// </summary>
        protected virtual void SendPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
