using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable]
	[DataContract(IsReference = true)]
	[SqlTable("KONFIG_DOC_PROJECT")]
	[ProtoContract]
	public class ProjectDocumentData : INotifyPropertyChanging, INotifyPropertyChanged
	{
		public ProjectDocumentData(byte[] bytes)
		{
			Bytes = bytes;
		}

		public ProjectDocumentData()
		{
		}

        #region Generated Properties

        private Guid _ProjectDocumentID;

        [SqlColumn("KONFIG_DOC_PROJECT_ID")]
		[ProtoMember(501)]
		[DataMember]
		[Key]
		[Required]
		public virtual Guid ProjectDocumentID
        {
            get { return _ProjectDocumentID; }
            set
            {
                if (_ProjectDocumentID != value)
                {
                    SendPropertyChanging(nameof(ProjectDocumentID));
                    _ProjectDocumentID = value;
                    SendPropertyChanged(nameof(ProjectDocumentID));
                }
            }
        }
        private byte[] _Bytes;

        [SqlColumn("DOCUMENT_DATA")]
		[ProtoMember(502)]
		[DataMember]
		public virtual byte[] Bytes
        {
            get { return _Bytes; }
            set
            {
                if (_Bytes != value)
                {
                    SendPropertyChanging(nameof(Bytes));
                    _Bytes = value;
                    SendPropertyChanged(nameof(Bytes));
                }
            }
        }
        #endregion
        #region INotifyPropertyChanging Members

        public virtual event PropertyChangingEventHandler PropertyChanging;
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}

		#endregion

		#region INotifyPropertyChanged Members

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
