/*
 * Bindable, serializable settings for a script check-in. They hold a choice of source (file or
 * request list), the chosen file's name and bytes, the finished requests with one selected entry,
 * and the edited scripts picked for import. Only the two source flags and LbscFilename raise
 * PropertyChanged. The other members are plain auto-properties, so bound views are not told when
 * they change. The list of scripts to import starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class CheckinScriptSettings : INotifyPropertyChanged
    {
        #region File or ZENSANIA

        private bool _loadFromFile;
        private bool _loadFromZensania;

        /// <summary>
        /// LoadFromFile and LoadFromZensania are independent flags, and setting one does not clear
        /// the other. Setters raise PropertyChanged only when the value actually changes.
        /// </summary>
        [DataMember]
        public Boolean LoadFromFile
        {
            get { return _loadFromFile; }
            set
            {
                if (value == _loadFromFile) return;
                _loadFromFile = value;
                RaisePropertyChanged("LoadFromFile");
            }
        }
        [DataMember]
        public Boolean LoadFromZensania
        {
            get { return _loadFromZensania; }
            set
            {
                if (value == _loadFromZensania) return;
                _loadFromZensania = value;
                RaisePropertyChanged("LoadFromZensania");
            }
        }

        #endregion

        #region From File

        private string _lbscFilename;

        [DataMember]
        public string LbscFilename
        {
            get { return _lbscFilename; }
            set
            {
                // String == compares ordinally, so a change in letter case alone counts as a
                // change and raises the event.
                if (value == _lbscFilename) return;
                _lbscFilename = value;
                RaisePropertyChanged("LbscFilename");
            }
        }
        /// <summary>
        /// Holds the raw file bytes and raises no notification, so setting LbscFilename neither
        /// fills nor clears this content.
        /// </summary>
        [DataMember]
        public byte[] LbscFileContent { get; set; }

        #endregion

        #region From ZENSANIA
        [DataMember]
        public List<FinishedEspScriptEditRequestsInfo> FinishedEspRequests { get; set; }
        /// <summary>
        /// No code ties this to FinishedEspRequests, so nothing checks that the selected item is
        /// one of that list's entries.
        /// </summary>
        [DataMember]
        public FinishedEspScriptEditRequestsInfo SelectedFinishedRequest { get; set; }

        #endregion

        #region For Checkin

        /// <summary>
        /// Created empty by the constructor, so callers can add entries without a null check.
        /// </summary>
        [DataMember]
        public List<EditedScriptInfo> SelectedEditedScriptsToBeImported { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// ZENSANIA is selected as the default source. This setter raises PropertyChanged, but no
        /// one can be subscribed yet during construction.
        /// </summary>
        public CheckinScriptSettings()
        {
            LoadFromZensania = true; //Default
            SelectedEditedScriptsToBeImported = new List<EditedScriptInfo>();
        }
        #endregion

        #region INotifyProperyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The event is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
