/*
 * Collects log entries for one run, tagged with a template kind and name and timed from Start to
 * End, as a tree under a Debug-severity root entry. Callers log through RootLogger or any LogNode
 * with Error, Warn or Info. AddChild compares the log's LogLevel to decide whether an entry is
 * kept, and whether it nests under the calling node or lies flat under the root. Each node's
 * Children list is changed under a lock. After JSON loading, OnDeserialized rebuilds the nodes as
 * LogNode objects.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

[DataContract]
public class GenerationLog : Utilities.Tree<LogEntry>, IJsonOnDeserialized
{
    /// <summary>
    /// Walks every node through InDepth on each access and keeps entries of Error severity,
    /// skipping nodes whose Value is null. ToList returns a new list, so changing it does not
    /// change the log.
    /// </summary>
    [IgnoreDataMember, JsonIgnore]
    public List<LogEntry> Errors => InDepth.Where(x => x.Value?.Severity == GenerationLogSeverity.Error).Select(x => x.Value).ToList();

    [IgnoreDataMember, JsonIgnore]
    public bool HasErrors => Errors.Count > 0;

    /// <summary>
    /// Null whenever Root is not a LogNode, which OnDeserialized exists to put right.
    /// </summary>
    [IgnoreDataMember, JsonIgnore]
    public LogNode RootLogger => Root as LogNode;
    public GenerationLogSeverity LogLevel { get; set; } = GenerationLogSeverity.Warning;

    public string TemplateKind { get; set; }
    public string TemplateName { get; set; }

    /// <summary>
    /// Start is stamped in UTC at construction, so End must also be UTC for this difference to be
    /// right.
    /// </summary>
    [IgnoreDataMember, JsonIgnore]
    public TimeSpan Duration => End - Start;
    public DateTime Start { get; set; }
    public DateTime End { get; set; }

    [JsonConstructor]
    private GenerationLog() { }

    public GenerationLog(string templateKind, GenerationLogSeverity logLevel) : this(templateKind)
    {
        LogLevel = logLevel;
    }
    public GenerationLog(string templateKind)
    {
        TemplateKind = templateKind;
        Start = DateTime.UtcNow;
        Root = new LogNode(this, null, new LogEntry { Stage = "ROOT", Severity = GenerationLogSeverity.Debug });
    }

    void IJsonOnDeserialized.OnDeserialized()
    {
        // Replaces the loaded tree with LogNode copies that point back at this log and keep each
        // entry value, so RootLogger is no longer null.
        Root = ToLogNode(Root, null);
    }

    private LogNode ToLogNode(TreeNode<LogEntry> node, TreeNode<LogEntry> parent)
    {
        LogNode logNode = new LogNode(this, parent, node.Value);
        // The new node is passed down as parent, so each rebuilt child links to its rebuilt
        // parent. Its Stage stays null, so later entries take their stage from the entry value.
        logNode.Children = node.Children.Select(x => ToLogNode(x, logNode)).ToList<TreeNode<LogEntry>>();
        return logNode;
    }

    public override string ToString()
    {
        return string.Join(Environment.NewLine, InDepth.Select(x => $"[{x.Value?.Severity}] {x.Value?.Message}"));
    }
}

public class LogNode : TreeNode<LogEntry>
{
    public string Stage { get; set; }

    public new GenerationLog Tree => (GenerationLog)base.Tree;

    /// <summary>
    /// Guards this node's Children list; when entries are flattened, AddChild takes the root's lock
    /// instead.
    /// </summary>
    private readonly object _lock = new object();

    public LogNode(Tree<LogEntry> log, TreeNode<LogEntry> parent, LogEntry value) : base(log, parent, value) { }

    public LogNode Error(string message)
    {
        return AddChild(message, GenerationLogSeverity.Error);
    }

    /// <summary>
    /// The detailed message goes into the log, while the returned error carries only the flash
    /// message.
    /// </summary>
    public DataTransfer.DTO.Common.Error Error(string message, string flashMessage)
    {
        AddChild(message, GenerationLogSeverity.Error);
        return new DataTransfer.DTO.Common.Error(flashMessage, null);
    }

    public DataTransfer.DTO.Common.Error Error(Exception e)
    {
        AddChild("An error has occured: " + e.Message + "\nConsult application log for more details", GenerationLogSeverity.Error);
        return new DataTransfer.DTO.Common.Error(e, false);
    }

    public LogNode Info(string message)
    {
        return AddChild(message, GenerationLogSeverity.Info);
    }

    public LogNode Info(string message, Stopwatch stopwatch)
    {
        var node = AddChild(message, GenerationLogSeverity.Info);
        // Stores the milliseconds since the stopwatch was last restarted, then restarts it, so
        // each call with one stopwatch times its own step. For example, calls at 120 ms and then
        // 300 ms later store 120 and 300.
        node.Value.Time = stopwatch.ElapsedMilliseconds;
        stopwatch.Restart();
        return node;
    }

    public LogNode Warn(string message)
    {
        return AddChild(message, GenerationLogSeverity.Warning);
    }

    public void Update(string message)
    {
        Value.Message = message;
    }
    public void Update(string message, Stopwatch stopwatch)
    {
        Value.Message = message;
        Value.Time = stopwatch.ElapsedMilliseconds;
        stopwatch.Restart();
    }
    public void UpdateTime(Stopwatch stopwatch)
    {
        Value.Time = stopwatch.ElapsedMilliseconds;
        stopwatch.Restart();
    }

    private LogNode AddChild(string message, GenerationLogSeverity severity)
    {
        // Below Info the log is flat: entries whose severity compares above LogLevel are dropped
        // and the rest go straight under the root. At Info or above, every entry is kept and
        // nested under this node.
        if (Tree.LogLevel < GenerationLogSeverity.Info)
        {
            // A dropped entry still returns the root logger, so callers can keep chaining calls.
            if (Tree.LogLevel < severity) return Tree.RootLogger;
            // A stage set on this node wins over the stage stored in its own entry.
            var entry = new LogEntry { Severity = severity, Stage = Stage ?? Value?.Stage, Message = message };
            // The lock belongs to the root whose list is being changed, so calls
            // through different nodes are serialized against each other.
            lock (Tree.RootLogger._lock) Tree.RootLogger.Children.Add(new LogNode(Tree, Tree.RootLogger, entry) { Stage = Stage });
            return Tree.RootLogger;
        }
        else
        {
            var entry = new LogEntry { Severity = severity, Stage = Stage ?? Value?.Stage, Message = message };
            // The child copies this node's Stage, so deeper entries keep the same stage label.
            var node = new LogNode(Tree, this, entry) { Stage = Stage };
            lock (_lock) Children.Add(node);
            return node;
        }
    }
}

public class LogEntry : PrismCompatibility.BindableBase
{
    private DateTime _timestamp = DateTime.UtcNow;
    public DateTime Timestamp
    {
        get => _timestamp;
        set => SetProperty(ref _timestamp, value);
    }

    private string _stage;
    public string Stage
    {
        get => _stage;
        set => SetProperty(ref _stage, value);
    }

    private string _message;
    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    private GenerationLogSeverity _severity;
    public GenerationLogSeverity Severity
    {
        get => _severity;
        set => SetProperty(ref _severity, value);
    }

    private long? _time;
    public long? Time
    {
        get => _time;
        set
        {
            SetProperty(ref _time, value);
            OnPropertyChanged(Message);
        }
    }
}
