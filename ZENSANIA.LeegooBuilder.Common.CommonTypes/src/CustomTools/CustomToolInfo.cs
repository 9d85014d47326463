/*
 * Describes a configurable custom tool and runs it. Execute dispatches on CommandType to one of
 * the delegate properties the host assigns and returns that delegate's result; an unassigned
 * delegate yields null. Running and LastExecutionTime track the current run and raise
 * PropertyChanged, and Running makes a second Execute return at once until the first finishes. The
 * data-member properties hold the stored tool definition, with ToolType and ProgramId as enum
 * views over the Type and ProgramFlag integers, and Clone makes a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools
{
  /// <summary>
  /// Each handler receives the tool itself, so it can read CommandParameters, OptionalParameters
  /// and other settings, and returns any result, which Execute passes back.
  /// </summary>
  public delegate object ExecuteCustomToolDelegate(CustomToolInfo customToolInfo);

  [DataContract]
  public class CustomToolInfo : INotifyPropertyChanged
  {
    /// <summary>
    /// The delegate properties have no DataMember attribute, so on a deserialized instance they are
    /// null until the host assigns them again.
    /// </summary>
    public ExecuteCustomToolDelegate ExecuteCustomScriptDelegate { get; set; }

    public ExecuteCustomToolDelegate OpenUrlDelegate { get; set; }

    public ExecuteCustomToolDelegate ExecuteShellDelegate { get; set; }

    public ExecuteCustomToolDelegate InvokeAssemblyDelegate { get; set; }

    /// <summary>
    /// Free-form arguments for the delegates; Execute does not read them and Clone does not copy
    /// them.
    /// </summary>
    public object[] OptionalParameters { get; set; }

    /// <summary>
    /// Language code matched against the Dictionary entries to pick the display text; fixed at
    /// construction.
    /// </summary>
    private string loginLanguage;
    public CustomToolInfo(string loginLanguage)
    {
      // Starts with an empty rights container, so GroupRightsContainer is not null on a new
      // instance.
      GroupRightsContainer = new GroupRightsContainer();

      Running = false;
      LastExecutionTime = DateTime.MinValue;
      this.loginLanguage = loginLanguage;
    }

    public object Execute()
    {
      // A call made while a run is in progress returns null without invoking any delegate.
      if (Running)
        return null;

      Running = true;
      // Recorded in UTC before dispatch, so the time marks the start of the run, even for a run
      // that throws.
      LastExecutionTime = DateTime.UtcNow;

      object execRet = null;

      try
      {
      switch (CommandType)
      {
        case ToolCommandType.RunUserScript:
          execRet = RunUserScript();
          break;

        case ToolCommandType.OpenUrl:
          execRet = OpenUrl();
          break;

        case ToolCommandType.ShellExecute:
          execRet = ShellExecute();
          break;

        // Any other command type throws; the finally block still clears Running.
        default:
          throw new InvalidOperationException(
            $"Error executing CustomToolInfo: Unknown CommandType {CommandType}");
      }

      }
      finally
      {
        // Running is cleared on every exit, including when a handler throws.
        Running = false;
      }

      return execRet;
    }

    #region [ Runtime Eigenschaften ]

    /// <summary>
    /// Changes only inside Execute, through the private setter.
    /// </summary>
    private bool _isRunning;
    public bool Running
    {
      get { return _isRunning; }
      private set
      {
        _isRunning = value;
        SendPropertyChanged("Running");
      }
    }

    private DateTime _lastExecution;
    public DateTime LastExecutionTime
    {
      get { return _lastExecution; }
      private set
      {
        _lastExecution = value;
        SendPropertyChanged("LastExecutionTime");
      }
    }

    #endregion [ Runtime Eigenschaften ]

    #region [ Methode ]

    private object RunUserScript()
    {
      // Returns null when no handler is assigned, and Execute passes that null on.
      return ExecuteCustomScriptDelegate?.Invoke(this);
    }

    private object OpenUrl()
    {
      return OpenUrlDelegate?.Invoke(this);
    }

    private object ShellExecute()
    {
      return ExecuteShellDelegate?.Invoke(this);
    }

    private object InvokeAssembly()
    {
      return InvokeAssemblyDelegate?.Invoke(this);
    }

    #endregion [ Methode ]

    #region [ DB Properties ]

    #region [ Allgemein ]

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

    #endregion [ Allgemein ]

    #region [ Bezeichnung ]

    /// <summary>
    /// Returns the Description of the first entry whose Language equals the login language. For
    /// example, entries for de and en with login language en yield the en text. No dictionary, an
    /// empty one, or no match gives an empty string.
    /// </summary>
    public string DescriptionInLoginLanguage
    {
      get
      {
        if (Dictionary == null || Dictionary.Count == 0)
          return string.Empty;

        var entry = Dictionary.FirstOrDefault(item => item.Language == loginLanguage);

        if (entry != null)
          return entry.Description;

        return string.Empty;
      }
    }

    /// <summary>
    /// Returns the localized name, so string formatting of the tool shows its description.
    /// </summary>
    public override string ToString()
    {
      return DescriptionInLoginLanguage;
    }

    [DataMember]
    public CustomToolsDictionary Dictionary { get; set; }

    #endregion [ Bezeichnung ]

    #region [ Funktion ]

    /// <summary>
    /// Not a data member: the value is stored only in Type, so the two always agree.
    /// </summary>
    public ToolType ToolType
    {
      get { return IntToToolType(Type); }
      set { Type = ToolTypeToInt(value); }
    }

    [DataMember]
    public int Type { get; set; }

    public ProgramId ProgramId
    {
      get { return IntToProgramId(ProgramFlag); }
      set { ProgramFlag = ProgramIdToInt(value); }
    }

    [DataMember]
    public int ProgramFlag { get; set; }

    [DataMember]
    public bool IsBaseDataManipulating { get; set; }

    [DataMember]
    public bool IsConfigurationDataManipulating { get; set; }

    /// <summary>
    /// Has a private setter and nothing in this class assigns it, so its value comes from
    /// deserialization.
    /// </summary>
    [DataMember]
    public string Application { get; private set; }

    #endregion [ Funktion ]

    #region [ Darstellung ]

    [DataMember]
    public ImageInfo ImageInfo { get; set; }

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

    #endregion [ Darstellung ]

    #region [ GroupRights ]

    [DataMember]
    public GroupRightsContainer GroupRightsContainer { get; set; }

    // Workaround serialization of a property with the same name in a inherited class
    // is not possible.
    [DataMember]
    public virtual Dictionary<string, bool> GroupRightsDictionary { get; set; }
    #endregion [ GroupRights ]

    #region [ Aktion ]

    [DataMember]
    public ToolCommandType CommandType { get; set; }

    [DataMember]
    public string CommandParameters { get; set; }

    [DataMember]
    public bool Modal { get; set; }

    [DataMember]
    public bool IsStatic { get; set; }

    [DataMember]
    public bool AllowInContextMenu { get; set; }

    public string ScriptCustomParameter { get; set; }

    #endregion [ Aktion ]

    #endregion [ DB Properties ]

    #region [ Converter ]

    /// <summary>
    /// A null input maps to Unknown. Any other integer is cast without a range check, so a value
    /// with no named member passes through unchanged.
    /// </summary>
    public static ToolType IntToToolType(int? toolTypeAsInt)
    {
      if (toolTypeAsInt != null)
        return (ToolType) toolTypeAsInt.Value;

      return ToolType.Unknown;
    }

    public static int ToolTypeToInt(ToolType toolType)
    {
      return (int) toolType;
    }

    public static ProgramId IntToProgramId(int? programIdAsInt)
    {
      if (programIdAsInt != null)
        return (ProgramId) programIdAsInt.Value;

      return ProgramId.Unknown;
    }

    public static int ProgramIdToInt(ProgramId programId)
    {
      return (int) programId;
    }

    #endregion [ Converter ]

    #region [ INotifyPropertyChanged ]

    public event PropertyChangedEventHandler PropertyChanged
    {
      add { _propertyChanged += value; }
      remove { _propertyChanged -= value; }
    }

    protected virtual void SendPropertyChanged(String propertyName)
    {
      if (_propertyChanged != null)
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    event PropertyChangedEventHandler _propertyChanged;

    #endregion [ INotifyPropertyChanged ]

    #region [ Clone ]

    /// <summary>
    /// Shallow copy: reference members such as Dictionary, ImageInfo, ImageContainer,
    /// GroupRightsContainer and GroupRightsDictionary are shared with the original. Running and
    /// LastExecutionTime start fresh from the constructor, and OptionalParameters is not copied.
    /// </summary>
    public CustomToolInfo Clone()
    {
      var res = new CustomToolInfo(loginLanguage)
                {
                  ToolId = ToolId,
                  ApplicationId = ApplicationId,
                  SciptId = SciptId,
                  SequentialNumber = SequentialNumber,
                  CreateDate = CreateDate,
                  ModifyDate = ModifyDate,
                  Creator = Creator,
                  Modifier = Modifier,
                  ParentId = ParentId,
                  ImageId = ImageId,
                  ToolType = ToolType,
                  Type = Type,
                  ProgramId = ProgramId,
                  ProgramFlag = ProgramFlag,
                  IsBaseDataManipulating = IsBaseDataManipulating,
                  IsConfigurationDataManipulating = IsConfigurationDataManipulating,
                  CommandType = CommandType,
                  CommandParameters = CommandParameters,
                  Modal = Modal,
                  IsStatic = IsStatic,
                  AllowInContextMenu = AllowInContextMenu,
                  ScriptCustomParameter = ScriptCustomParameter,
                  Dictionary = Dictionary,
                  ImageInfo = ImageInfo,
                  ImageContainer = ImageContainer,
                  GroupRightsContainer = GroupRightsContainer,
                  GroupRightsDictionary = GroupRightsDictionary,
                  ExecuteCustomScriptDelegate = ExecuteCustomScriptDelegate,
                  OpenUrlDelegate = OpenUrlDelegate,
                  ExecuteShellDelegate = ExecuteShellDelegate,
                  InvokeAssemblyDelegate = InvokeAssemblyDelegate
                };

      return res;
    }

    #endregion [ Clone ]
  }
}
