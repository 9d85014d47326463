/*
 * Data contract describing one module: its names, version, hash code, creation time, size as text,
 * assembly-style metadata and ModuleType. It is marked both [Serializable] and [DataContract], so
 * either serialization mechanism can carry it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [Serializable]
    [DataContract]
    public class ModuleInfo : INotifyPropertyChanged
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public int HashCode { get; set; }

        [DataMember]
        public DateTime CreationTime { get; set; }

        [DataMember]
        public string Size { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public string Copyright { get; set; }

        [DataMember]
        public string Company { get; set; }

        [DataMember]
        public string Trademark { get; set; }

        [DataMember]
        public string Framework { get; set; }

        [DataMember]
        public ModuleType ModuleType { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The auto-properties never call
        /// it, so notifications come only from a subclass that calls this protected method.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
