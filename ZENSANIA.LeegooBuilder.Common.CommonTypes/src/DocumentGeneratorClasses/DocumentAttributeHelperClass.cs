/*
 * Describes an attribute with a name, a description, a DatType string and the id and name of a
 * configurator. The DataContract marking means only the DataMember properties are serialized. It
 * also has a PropertyChanged event with protected raise helpers.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    [DataContract]
    public class DocumentAttributeHelperClass
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public string DatType
        {
            get;
            set;
        }

        [DataMember]
        public Guid ConfiguratorKPID
        {
            get;
            set;
        }

        [DataMember]
        public string ConfiguratorName
        {
            get;
            set;
        }




        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
