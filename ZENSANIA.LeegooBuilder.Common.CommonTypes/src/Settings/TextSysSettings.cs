/*
 * Holds text and document system settings as bindable properties, each backed by a private field
 * and written through the base class's SetProperty. Eight properties carry a SystemSetting
 * attribute that ties them to a stored setting parameter, and the parameter names often differ
 * from the property names. TextWidths is a plain bindable property with no such tie.
 */
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;

using PrismCompatibility;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings
{
    /// <summary>
    /// Each property with the SystemSetting attribute maps to one stored system setting parameter;
    /// TextWidths has no such attribute.
    /// </summary>
    [DataContract, Serializable]
    public class TextSysSettings : BindableBase
    {
        /// <summary>
        /// Until something assigns them, the fields keep the language defaults: null for the
        /// strings and the dictionary, false for the flags and 0 for the depth.
        /// </summary>
        private string _documentNameMask;
        private string _defaultFolderName;
        private bool _revisionHistory;
        private bool _referenceTextCanBeSpecialized;
        private bool _useScopeOfService;
        private bool _setCopyRelevant;
        private bool _isFulltextSearchEnabled;
        private int _maxDocumentRecursionDepth;
        private Dictionary<int, double> _textWidths;

        /// <summary>
        /// The stored parameter is called DocumentMask, not DocumentNameMask, so search for that
        /// name when tracing where this value comes from.
        /// </summary>
        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.DocumentMask)]
        public string DocumentNameMask
        {
            get
            {
                return _documentNameMask;
            }
            set
            {
                // Every setter goes through SetProperty rather than writing the field directly;
                // assigning a field such as _documentNameMask yourself would skip the base class's
                // handling, including its change notification.
                SetProperty(ref _documentNameMask, value);
            }
        }

        /// <summary>
        /// The stored parameter is StandardFolder, although the property is named
        /// DefaultFolderName.
        /// </summary>
        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.StandardFolder)]
        public string DefaultFolderName
        {
            get
            {
                return _defaultFolderName;
            }
            set
            {
                SetProperty(ref _defaultFolderName, value);
            }
        }

        /// <summary>
        /// The parameter name shows that this flag refers to the change history kept in long text.
        /// </summary>
        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.RevisionChangeHistoryInLongtext)]
        public bool RevisionHistory
        {
            get
            {
                return _revisionHistory;
            }
            set
            {
                SetProperty(ref _revisionHistory, value);
            }
        }

        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.ReferenceTextCanBeSpecialized)]
        public bool ReferenceTextCanBeSpecialized
        {
            get
            {
                return _referenceTextCanBeSpecialized;
            }
            set
            {
                SetProperty(ref _referenceTextCanBeSpecialized, value);
            }
        }

        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.UseScopeOfService)]
        public bool UseScopeOfService
        {
            get
            {
                return _useScopeOfService;
            }
            set
            {
                SetProperty(ref _useScopeOfService, value);
            }
        }

        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.SetCopyRelevant)]
        public bool SetCopyRelevant
        {
            get
            {
                return _setCopyRelevant;
            }
            set
            {
                SetProperty(ref _setCopyRelevant, value);
            }
        }

        /// <summary>
        /// The parameter is LongtextFullTextSearch, so this flag concerns full-text search over
        /// long texts.
        /// </summary>
        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.LongtextFullTextSearch)]
        public bool IsFulltextSearchEnabled
        {
            get
            {
                return _isFulltextSearchEnabled;
            }
            set
            {
                SetProperty(ref _isFulltextSearchEnabled, value);
            }
        }

        /// <summary>
        /// The setter accepts any int, including zero or negative values, because no range check is
        /// made here.
        /// </summary>
        [SystemSetting(Server.DataAccess.Core.Global.SysSettingsParameter.MaxDocumentRecursionDepth)]
        public int MaxDocumentRecursionDepth
        {
            get
            {
                return _maxDocumentRecursionDepth;
            }
            set
            {
                SetProperty(ref _maxDocumentRecursionDepth, value);
            }
        }

        /// <summary>
        /// Stays null until it is set.
        /// </summary>
        public Dictionary<int, double> TextWidths
        {
            get
            {
                return _textWidths;
            }
            set
            {
                SetProperty(ref _textWidths, value);
            }
        }

    }

}
