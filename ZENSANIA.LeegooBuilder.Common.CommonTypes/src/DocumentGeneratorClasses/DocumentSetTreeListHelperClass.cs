/*
 * Serializable tree node with a name, descriptions, language, template, text module and profile
 * references, and change and record user and date fields, linked through Children and Parent. Only
 * IsActivated, IsActive and IsActivatedForGenerating raise PropertyChanged, so bound views refresh
 * on those three flags alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{

    [DataContract()]
    public class DocumentSetTreeListHelperClass : INotifyPropertyChanged
    {
        [DataMember()]
        public string? Name { get; set; }
        [DataMember()]
        public string? Description { get; set; }
        [DataMember()]
        public List<SetDescriptionHelperClass>? Descriptions { get; set; }
        [DataMember()]
        public string? Language { get; set; }
        [DataMember()]
        public Guid? TemplateHeaderID { get; set; }
        [DataMember()]
        public Guid? ParentTemplateHeaderID { get; set; }
        [DataMember()]
        public Guid? TextModuleID { get; set; }
        [DataMember()]
        public TextModulItem? TextModulItem { get; set; }
        [DataMember()]
        public Guid? Chg_User { get; set; }
        [DataMember()]
        public DateTime? Chg_Date { get; set; }
        [DataMember()]
        public Guid? Rec_User { get; set; }
        [DataMember()]
        public DateTime? Rec_Date { get; set; }
        /// <summary>
        /// Children and Parent link nodes in both directions; setting one does not set the other.
        /// </summary>
        [DataMember()]
        public List<DocumentSetTreeListHelperClass>? Children { get; set; }
        [DataMember()]
        public DocumentSetTreeListHelperClass? Parent { get; set; }

        [DataMember()]
        public Guid? Parent_TemplateID { get; set; }
        [DataMember()]
        public Guid? InternalTemplateID { get; set; }
        [DataMember()]
        public int Counter { get; set; }
        [DataMember()]
        public int? Number { get; set; }
        [DataMember()]
        public bool IsInSummary { get; set; }
        [DataMember()]
        public bool IsSubsequent { get; set; }
        [DataMember()]
        public bool IsMultipleHeaderAllowed { get; set; }

        /// <summary>
        /// The backing fields carry no DataMember, so the properties are what gets serialized.
        /// Their setters raise PropertyChanged even when the value does not change.
        /// </summary>
        private bool isActivated = false;
        [DataMember()]
        public bool IsActivated
        {
            get => isActivated;
            set { isActivated = value; OnPropertyChanged("IsActivated"); }
        }

        private bool isActive = false;
        [DataMember()]
        public bool IsActive
        {
            get => isActive ;
            set { isActive = value; OnPropertyChanged("IsActive"); }
        }

        private bool isActivatedForGenerating = false;
        [DataMember()]
        public bool IsActivatedForGenerating
        {
            get => isActivatedForGenerating;
            set { isActivatedForGenerating = value; OnPropertyChanged("IsActivatedForGenerating"); }
        }

        [DataMember()]
        public Guid? ProfileID { get; set; }
        [DataMember()]
        public string? Profile { get; set; }
        [DataMember()]
        public string? MultipleCallableFlag { get; set; }

        /// <summary>
        /// Raised only from the three flag setters; the other properties change without notice.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;


        /// <summary>
        /// Wraps the name in PropertyChangedEventArgs. The virtual overload lets a derived class
        /// extend notification, and nothing is raised when no one has subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
