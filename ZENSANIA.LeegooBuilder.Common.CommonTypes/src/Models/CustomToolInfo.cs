/*
 * Describes a configurable tool and runs it through delegates that the host assigns. Execute picks
 * RunUserScript, OpenUrl or ShellExecute by CommandType; each calls its matching delegate with
 * this instance and returns the result, or null when that delegate is unset. Running and
 * LastExecutionTime record execution state and raise PropertyChanged through an explicit event
 * accessor. Configuration members are serialized, but the delegates, OptionalParameters, Image and
 * the typed wrappers ToolType and ProgramId are not. The text shown by ToString comes from
 * Dictionary, matched against a login language that is cached after the first non-empty repository
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System.Windows.Media.Imaging;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class CustomToolInfo : INotifyPropertyChanged
    {
        #region Event-Declarations

        #region Delegates

        /// <summary>
        /// These hooks are not data members, so after transfer all of them are null and Execute
        /// returns null for every CommandType it handles until the host assigns them again.
        /// </summary>
        public ExecuteCustomToolDelegate ExecuteCustomScriptDelegate { get; set; }
        public ExecuteCustomToolDelegate OpenUrlDelegate { get; set; }
        public ExecuteCustomToolDelegate ExecuteShellDelegate { get; set; }
        public ExecuteCustomToolDelegate InvokeAssemblyDelegate { get; set; }
        public Object[] OptionalParameters { get; set; }

        #endregion //Delegates

        #region PropertyChanged

        /// <summary>
        /// The public event has explicit accessors, so raising happens only through this private
        /// field, in SendPropertyChanged.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        #endregion //PropertyChanged

        #endregion //Event-Declarations

        #region Constructor

        public CustomToolInfo()
        {
            // Gives each constructed instance a non-null rights container; DataContractSerializer
            // skips constructors, so deserialized instances get only what the stream holds.
            GroupRightsContainer = new GroupRightsContainer();

            Running = false;
            // DateTime.MinValue equals default(DateTime), so an instance built without this
            // constructor reads the same "never executed" value.
            LastExecutionTime = DateTime.MinValue;
        }

        #endregion //Constructor

        #region Methods


        /// <summary>
        /// Returns the chosen delegate's result, or null when the tool is already running, when
        /// that delegate is unset or when the delegate itself returns null. Running is set before
        /// the call and cleared in finally, so a call made while a delegate is still executing, for
        /// example from inside that delegate, returns null at once.
        /// </summary>
        public Object Execute()
        {
            if (Running)
                return null;

            Running = true;
            // Stamped in UTC before the delegate runs, so it records when the attempt started even
            // if the delegate throws.
            LastExecutionTime = DateTime.UtcNow;

            Object returnValue = null;

            try
            {
            switch (CommandType)
            {
                case ToolCommandType.RunUserScript:
                    returnValue = RunUserScript();
                    break;

                case ToolCommandType.OpenUrl:
                    returnValue = OpenUrl();
                    break;

                case ToolCommandType.ShellExecute:
                    returnValue = ShellExecute();
                    break;

                // An unknown CommandType throws; Running is still reset afterwards.
                default:
                    throw new InvalidOperationException(String.Format("Error executing CustomToolInfo: Unknown CommandType {0}", CommandType));
            }
            }
            finally
            {
                // Running is reset whether the delegate returns or throws, so the tool can run again.
                Running = false;
            }
            return returnValue;
        }

        #region OnPropertyChanged

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion //OnPropertyChanged

        #region Private Methods

        #region Scripting

        /// <summary>
        /// Each of these helpers passes the whole instance, so the delegate reads
        /// CommandParameters, OptionalParameters or any other member it needs from it.
        /// </summary>
        private object RunUserScript()
        {
            return (ExecuteCustomScriptDelegate != null) ? ExecuteCustomScriptDelegate(this) : null;
        }

        #endregion //Scripting

        #region OpenUrl

        private object OpenUrl()
        {
            return (OpenUrlDelegate != null) ? OpenUrlDelegate(this) : null;
        }

        #endregion //OpenUrl

        #region Shell

        private object ShellExecute()
        {
            return (ExecuteShellDelegate != null) ? ExecuteShellDelegate(this) : null;
        }

        #endregion //Shell

        #region External

        private object InvokeAssembly()
        {
            return (InvokeAssemblyDelegate != null) ? InvokeAssemblyDelegate(this) : null;
        }

        #endregion //External

        #endregion //Private Methods

        #endregion //Methods


        #region Properties

        #region Configuration

        [DataMember]
        public Guid ToolId { get; set; }
        [DataMember]
        public Guid? ApplicationId { get; set; }
        [DataMember]
        public Guid? SciptId { get; set; }
        [DataMember]
        public int? SequentialNumber { get; set; }
        [DataMember]
        public DateTime? CreateDate { get; set; }
        [DataMember]
        public DateTime? ModifyDate { get; set; }
        [DataMember]
        public Guid? Creator { get; set; }
        [DataMember]
        public Guid? Modifier { get; set; }
        [DataMember]
        public Guid? ParentId { get; set; }
        [DataMember]
        public Guid? ImageId { get; set; }

        /// <summary>
        /// Cache for the login language. A null or empty value from the repository is not kept, so
        /// the next read queries the repository again.
        /// </summary>
        private string _loginLanguage;
        private string loginLanguage
        {
            get
            {
                if (String.IsNullOrEmpty(_loginLanguage))
                {
                    // This lookup runs lazily on the first description read, not at construction
                    // or deserialization.
                    _loginLanguage = DataRepository.Repository<ICoreStartupInfo>().LoginLanguage;
                }
                return _loginLanguage;
            }
        }
        /// <summary>
        /// Returns the Description of the first Dictionary entry whose Language equals the login
        /// language. It returns an empty string when Dictionary is null or empty or when no entry
        /// matches. For example, with entries for "de" and "en" and login language "en", the "en"
        /// entry's description is returned.
        /// </summary>
        public string DescriptionInLoginLanguage
        {
            get
            {
                if (Dictionary == null ||  Dictionary.Count == 0)
                    return String.Empty;

                var entryInLoginLanguage = Dictionary.FirstOrDefault(item => item.Language == loginLanguage);
                if (entryInLoginLanguage != null)
                {
                    return entryInLoginLanguage.Description;
                }
                return String.Empty;
            }
        }
        /// <summary>
        /// Lists and combo boxes that display items through ToString show the localized
        /// description, which triggers the repository lookup on first use.
        /// </summary>
        public override string ToString()
        {
            return DescriptionInLoginLanguage;
        }

        [DataMember]
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.CustomToolsDictionary Dictionary { get; set; }

        //gets wrapped by ToolType
        [DataMember]
        public int Type { get; set; }

        //gets wrapped by ProgramId
        [DataMember]
        public Int32 ProgramFlag { get; set; }

        [DataMember]
        public Boolean IsBaseDataManipulating { get; set; }

        [DataMember]
        public Boolean IsConfigurationDataManipulating { get; set; }

        /// <summary>
        /// The private setter keeps this read-only to callers, while DataContractSerializer can
        /// still set it when deserializing.
        /// </summary>
        [DataMember]
        public String Application { get; private set; }

        private ImageInfo imageInfo;
        [DataMember]
        public ImageInfo ImageInfo
        {
            get { return imageInfo; }
            set { imageInfo = value; }
        }

        /// <summary>
        /// Not a data member, so after transfer Image is null until something sets it again.
        /// </summary>
        private BitmapSource image;
        public BitmapSource Image
        {
            get { return image; }
            set { image = value; }
        }

        [DataMember]
        public GroupRightsContainer GroupRightsContainer { get; set; }

        [DataMember]
        public virtual Dictionary<string, bool> GroupRightsDictionary { get; set; }

        [DataMember]
        public ToolCommandType CommandType { get; set; }
        [DataMember]
        public string CommandParameters { get; set; }
        [DataMember]
        public Boolean Modal { get; set; }
        [DataMember]
        public Boolean IsStatic { get; set; }

        /// <summary>
        /// Has no backing field of its own; reading and writing only convert to and from the
        /// serialized Type integer.
        /// </summary>
        public ToolType ToolType
        {
            get { return IntToToolType(Type); }
            set { Type = ToolTypeToInt(value); }
        }

        /// <summary>
        /// Casts any integer without a range check, so an undefined number yields an enum value
        /// with no name, and only null maps to ToolType.Unknown. ToolType passes a non-nullable
        /// int, so that path never takes the null branch.
        /// </summary>
        public static ToolType IntToToolType(int? toolTypeAsInt)
        {
            if (toolTypeAsInt != null)
                return (ToolType)toolTypeAsInt;
            else
                return ToolType.Unknown;
        }
        public static int ToolTypeToInt(ToolType toolType)
        {
            return (int)toolType;
        }

        /// <summary>
        /// Same conversion pattern as ToolType, applied to ProgramFlag.
        /// </summary>
        public ProgramId ProgramId
        {
            get { return IntToProgramId(ProgramFlag); }
            set { ProgramFlag = ProgramIdToInt(value); }
        }

       /// <summary>
       /// Like IntToToolType, only null maps to ProgramId.Unknown; any other integer is cast as it
       /// is.
       /// </summary>
       public static ProgramId IntToProgramId(int? programIdAsInt)
        {
            if (programIdAsInt != null)
                return (ProgramId)programIdAsInt;
            else
                return ProgramId.Unknown;
        }
        public static int ProgramIdToInt(ProgramId programId)
        {
            return (int) programId;
        }

        #endregion //Configuration

        #region State

        private bool _isRunning;
        private DateTime _lastExecution;

        /// <summary>
        /// Only Execute and the constructor assign this, and each assignment raises PropertyChanged
        /// even when the value is unchanged.
        /// </summary>
        public bool Running
        {
            get
            {
                return _isRunning;
            }
            private set
            {
                _isRunning = value;
                SendPropertyChanged("Running");
            }
        }
        /// <summary>
        /// The private setter means only the constructor and Execute change this value.
        /// </summary>
        public DateTime LastExecutionTime
        {
            get
            {
                return _lastExecution;
            }
            private set
            {
                _lastExecution = value;
                SendPropertyChanged("LastExecution");
            }
        }

        #endregion //State

        #endregion //Properties

    }
}
