/*
 * Holds a snapshot of server, database, volume and database-file figures plus warning texts, all
 * filled in by callers through plain setters. VolumeInfo and DatabaseFileInfo entries collect in
 * three lists that the parameterless constructor creates empty. Only the four relative disk-space
 * properties compute anything. Each turns a stored free or used amount into a percentage of the
 * matching stored total, and returns 0 when that total is 0. No setter updates any other value, so
 * keeping totals, used and free amounts consistent is up to whoever fills the object.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.Collections.Generic;

/// <summary>
/// Disk size figures of one volume, in whatever unit the caller supplies.
/// </summary>
public class VolumeInfo
{
    /// <summary>
    /// Stores the three values as given, with no check that free space stays within the total.
    /// </summary>
    public VolumeInfo(string volumeName, long totalDiskSpace, long freeDiskSpace)
    {
        this.VolumeName = volumeName;
        this.TotalDiskSpace = totalDiskSpace;
        this.FreeDiskSpace = freeDiskSpace;
    }

    public string VolumeName { get; set; }
    public long TotalDiskSpace { get; set; }
    public long FreeDiskSpace { get; set; }
}

/// <summary>
/// Nothing here computes from Size, MaxSize or Growth, so their units, and how Growth relates to
/// IsPercentGrowth, depend entirely on the caller.
/// </summary>
public class DatabaseFileInfo
{
    public string Name { get; set; }
    public string PhysicalName { get; set; }
    public long Size { get; set; }
    public long MaxSize { get; set; }
    public long Growth { get; set; }
    public bool IsPercentGrowth { get; set; }
}

public class ServerAndDatabaseInfo
{
    /// <summary>
    /// Lists start empty, so callers can add without null checks.
    /// </summary>
    public ServerAndDatabaseInfo()
    {
        this.VolumesInfo = new List<VolumeInfo>();
        this.DataFiles = new List<DatabaseFileInfo>();
        this.LogFiles = new List<DatabaseFileInfo>();
    }

    public string DatabaseName { get; set; }
    public short SPID { get; set; }
    public int MaxConnections { get; set; }
    public long CPUMicroSeconds { get; set; }
    public long CPUIdleMicroSeconds { get; set; }
    public long IOBusyMicroSeconds { get; set; }
    public short LanguageId { get; set; }
    public string Language { get; set; }
    public int OutputPackets { get; set; }
    public int InputPackets { get; set; }
    public int DiskReads { get; set; }
    public int DiskWrites { get; set; }
    public string DatabaseHost { get; set; }
    public string ApplicationHost { get; set; }
    public string SqlServer { get; set; }
    public string CompatibilityLevel { get; set; }
    public string CompatibilityLevelCode { get; set; }
    public string RecommendedCompatibilityLevel { get; set; }
    public string RecoveryModel { get; set; }
    public Boolean AutoShrink { get; set; }
    public Boolean Encrypted { get; set; }
    public DateTime LastBackup { get; set; }
    /// <summary>
    /// Set independently of LastBackup; nothing here derives one from the other.
    /// </summary>
    public Double DaysSinceLastBackup { get; set; }
    public long SizeOfDatabaseFiles { get; set; }
    public double PercentageUsedInDatabaseFiles { get; set; }
    public long SizeOfTransactionLogFiles { get; set; }
    public double PercentageUsedInTransactionLogFiles { get; set; }
    public string CompatibilityLevelWarning { get; set; }
    public string RecoveryModelWarning { get; set; }
    public string AutoShrinkWarning { get; set; }
    public string EncryptionWarning { get; set; }
    public string LastBackupWarning { get; set; }
    public string PercentageUsedInDatabaseFilesWarning { get; set; }
    public string PercentageUsedInTransactionLogFilesWarning { get; set; }
    public string ProductBuildlevel { get; set; }
    public string MajorVersion { get; set; }
    public string MinorVersion { get; set; }
    public string ServicePackLevel { get; set; }
    public string EngineEdition { get; set; }
    public string CollationType { get; set; }
    public string IsClustered { get; set; }
    public string AuthendicationMode { get; set; }
    public List<VolumeInfo> VolumesInfo { get; set; }
    public List<DatabaseFileInfo> DataFiles { get; set; }
    public List<DatabaseFileInfo> LogFiles { get; set; }
    /// <summary>
    /// These four amounts feed the relative properties below, which divide them directly, so free,
    /// used and total must share one unit.
    /// </summary>
    public long FreeDiskSpaceForDataFiles { get; set; }
    public long FreeDiskSpaceForLogFiles { get; set; }
    public long TotalDiskSpaceForDataFiles { get; set; }
    public long TotalDiskSpaceForLogFiles { get; set; }
    public double RelativeFreeDiskSpaceForDataFiles
    {
        get
        {
            // Guarded against division by zero; an unknown total reports 0.
            if (this.TotalDiskSpaceForDataFiles == 0) return 0.0;
            // Free share of the total: total 200, free 50 yields 25.
            return ((1.0 * this.FreeDiskSpaceForDataFiles / this.TotalDiskSpaceForDataFiles) * 100.0);
        }
    }
    public double RelativeFreeDiskSpaceForLogFiles
    {
        get
        {
            // Same zero-total guard as for data files, which keeps the division from yielding
            // infinity or NaN.
            if (this.TotalDiskSpaceForLogFiles == 0) return 0.0;
            // Multiplying by 1.0 first makes the division floating-point: free 30 of total 120
            // gives 0.25, then 25.0, where integer division would give 0.
            return ((1.0 * this.FreeDiskSpaceForLogFiles / this.TotalDiskSpaceForLogFiles) * 100.0);
        }
    }
    /// <summary>
    /// Stored separately rather than computed as total minus free, so the used and free percentages
    /// add up to 100 only when the caller sets them consistently.
    /// </summary>
    public long UsedDiskSpaceForDataFiles { get; set; }
    public long UsedDiskSpaceForLogFiles { get; set; }
    public double RelativeUsedDiskSpaceForDataFiles
    {
        get
        {
            // Guarded against division by zero when no total is reported.
            if (this.TotalDiskSpaceForDataFiles == 0) return 0.0;
            // Used share of the total.
            return ((1.0 * this.UsedDiskSpaceForDataFiles / this.TotalDiskSpaceForDataFiles) * 100.0);
        }
    }
    /// <summary>
    /// Log-file counterpart of the used percentage: total 400 and used 100 yield 25.0, and total 0
    /// yields 0.0.
    /// </summary>
    public double RelativeUsedDiskSpaceForLogFiles
    {
        get
        {
            if (this.TotalDiskSpaceForLogFiles == 0) return 0.0;
            return ((1.0 * this.UsedDiskSpaceForLogFiles / this.TotalDiskSpaceForLogFiles) * 100.0);
        }
    }

    public string SqlServerLoginMethod { get; set; }

}
