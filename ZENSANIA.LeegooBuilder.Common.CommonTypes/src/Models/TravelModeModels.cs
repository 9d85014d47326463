/*
 * Observable progress models for travel-mode processing. TravelModeProgressDetailsInfo carries an
 * overall progress value, a step count and a tree of detail items. Each
 * TravelModeProgressDetailItemInfo tracks one task's Position against its own CountOfSteps and
 * exposes a derived Progress percentage. Setters store values through SetProperty from
 * InfoBaseClass and then call OnPropertyChanged for the derived property by name, so listeners
 * re-read values that have no setter of their own. Position, CountOfSteps and Progress each use
 * their own Lock, and these locks are re-created on deserialization.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

[DataContract]
public class TravelModeProgressDetailsInfo : InfoBaseClass
{
    public TravelModeProgressDetailsInfo()
    {
        this.DetailItems = new TreeStructure<TravelModeProgressDetailItemInfo>();
    }

    #region OverallProgress

    private double _overallProgress;
    [DataMember]
    public double OverallProgress
    {
        get { return this._overallProgress; }
        set { this.SetProperty(ref this._overallProgress, value); }
    }

    #endregion

    #region CountOfSteps

    private int _countOfSteps;
    [DataMember]
    public int CountOfSteps
    {
        get { return this._countOfSteps; }
        set
        {
            // Besides its own change, this setter also raises OverallProgress by name, so anything
            // bound to OverallProgress is asked to re-read it whenever the step count changes.
            this.SetProperty(ref this._countOfSteps, value);
            this.OnPropertyChanged("OverallProgress");
        }
    }

    #endregion

    #region DetailItems

    [DataMember]
    public TreeStructure<TravelModeProgressDetailItemInfo> DetailItems { get; private set; }

    #endregion
}

[DataContract]
public class TravelModeProgressDetailItemInfo : InfoBaseClass
{
    #region TaskId

    private TaskId _taskId = default;
    [DataMember]
    public TaskId TaskId
    {
        get { return this._taskId; }
        set { this.SetProperty(ref this._taskId, value); }
    }
    #endregion

    #region Id

    private Guid _id;
    [DataMember]
    public Guid Id
    {
        get => this._id;
        set => this.SetProperty(ref this._id, value);
    }

    #endregion
    #region CTors

    Lock _lockPosition = new();
    Lock _lockCountOfSteps = new();
    Lock _lockProgress = new();

    /// <summary>
    /// The data contract serializer runs neither constructors nor field initializers. Without this
    /// hook the three Lock fields would be null after deserialization, and the first EnterScope
    /// call in a getter or setter would throw.
    /// </summary>
    [OnDeserializing]
    private void InitializeLocksOnDeserializing(StreamingContext context)
    {
        this._lockPosition = new Lock();
        this._lockCountOfSteps = new Lock();
        this._lockProgress = new Lock();
    }

    /// <summary>
    /// Each item gets a fresh Guid. SubItemId is assigned only for a non-empty argument, so null
    /// and "" both leave it null. CountOfSteps stays 0, which makes Progress read 0 until steps are
    /// set.
    /// </summary>
    public TravelModeProgressDetailItemInfo(TaskId taskId, string descriptionTerm, string subItemId = null)
    {
        this.TaskId = taskId;
        this.Id = Guid.NewGuid();
        this.DescriptionTerm = descriptionTerm;
        if (!string.IsNullOrEmpty(subItemId))
        {
            this.SubItemId = subItemId;
        }
        this.Position = 0;
        this.ProcessStepTerm = "TravelModeProcessStepWaiting";

    }
    #endregion

    #region Progress

    public decimal Progress
    {
        get
        {
            // Converts to decimal before dividing so the fraction is kept. For example, Position 3
            // and CountOfSteps 12 give 3 / 12 * 100 = 25, whereas integer division would give 0.
            // Zero steps returns 0 instead of dividing by zero.
            using (this._lockProgress.EnterScope())
                return this.CountOfSteps == 0 ? 0 : (decimal)this.Position / (decimal)this.CountOfSteps * 100;
        }
    }

    #endregion

    #region Position

    private int _position;
    [DataMember]
    public int Position
    {
        get
        {
            using (this._lockPosition.EnterScope())
                return this._position;
        }
        set
        {
            using (this._lockPosition.EnterScope())
                this.SetProperty(ref this._position, value);
            // The Progress notification is raised after the lock is released, so handlers that
            // read Position or Progress do not run while this setter still holds the lock.
            this.OnPropertyChanged("Progress");
        }
    }
    #endregion
    #region CountOfSteps

    private int _countOfSteps;
    [DataMember]
    public int CountOfSteps
    {
        get
        {
            using (this._lockCountOfSteps.EnterScope())
                return this._countOfSteps;
        }
        set
        {
            using (this._lockCountOfSteps.EnterScope())
                this.SetProperty(ref this._countOfSteps, value);
            this.OnPropertyChanged("Progress");
        }
    }

    /// <summary>
    /// Lets callers force listeners to re-read Progress without changing Position or CountOfSteps.
    /// </summary>
    public void RaiseProgressChanged()
    {
        this.OnPropertyChanged("Progress");
    }

    #endregion

    #region DescriptionTerm

    private string _descriptionTerm;
    [DataMember]
    public string DescriptionTerm
    {
        get => this._descriptionTerm;
        set => this.SetProperty(ref this._descriptionTerm, value);
    }

    #endregion

    #region Description

    private string _description;
    [DataMember]
    public string Description
    {
        get => this._description;
        set => this.SetProperty(ref this._description, value);
    }

    #endregion

    #region SubItemId

    private string _subItemId;
    [DataMember]
    public string SubItemId
    {
        get => this._subItemId;
        set => this.SetProperty(ref this._subItemId, value);
    }

    #endregion

    #region ProcessStepTerm

    private string _processStepTerm;
    [DataMember]
    public string ProcessStepTerm
    {
        get => this._processStepTerm;
        set => this.SetProperty(ref this._processStepTerm, value);
    }

    #endregion

    #region ProcessStep

    private string _processStep;
    /// <summary>
    /// Unlike the other properties, ProcessStep has no DataMember attribute, so it is left out when
    /// the item is serialized.
    /// </summary>
    public string ProcessStep
    {
        get => this._processStep;
        set => this.SetProperty(ref this._processStep, value);
    }

    #endregion
}
