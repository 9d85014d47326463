/*
 * Builds a diagnostic snapshot of the current database and, on request, of the SQL Server instance
 * that hosts it, returned as a ServerAndDatabaseInfo. The connection details come from parsing the
 * current database's connection string. When includeSqlServerInfos is true, a fixed sequence of
 * queries through DataRepository.Provider reads server properties, sys.databases settings, backup
 * history, file sizes, global counters, volume statistics and database files. Threshold checks
 * then set warning codes on the result. The body runs inside one try, so a failure at any step
 * leaves the remaining fields unset, and the partly filled object is still returned.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
  public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
  {
    #region public methods

    /// <summary>
    /// Get the server and database info
    /// </summary>
    public ServerAndDatabaseInfo GetServerAndDatabaseInfo(bool includeSqlServerInfos)
    {
      // The result is created outside the try so it can still be returned when any later step
      // throws.
      ServerAndDatabaseInfo info = new();

      try
      {

        // The ConnectionStringWithoutCredentials value is upper-cased before parsing, so
        // DatabaseName and DatabaseHost come out in upper case.
        SqlConnectionStringBuilder builderTarget = new SqlConnectionStringBuilder(DataRepository.Provider.CurrentDatabase.ConnectionStringWithoutCredentials.ToUpper());

        info.DatabaseName = builderTarget.InitialCatalog;
        info.DatabaseHost = builderTarget.DataSource;
        // IntegratedSecurity is true only when the parsed string turns integrated security on; any
        // other string is reported as SQL Authentication.
        info.SqlServerLoginMethod = builderTarget.IntegratedSecurity
          ? "Windows Authentication"
          : "SQL Authentication";

        // This is the machine running this code, which can differ from DatabaseHost.
        info.ApplicationHost = Environment.MachineName;

        // With false, only the connection-string fields and ApplicationHost are filled; everything
        // below queries the server.
        if(includeSqlServerInfos) {

          IDataReader reader = DataRepository.Provider.ExecuteReader(CommandType.Text,
                                                                     "select serverproperty('Edition') Edition, serverproperty('ProductVersion') Version, serverproperty('ProductLevel') ServicePack");
          // The serverproperty select produces exactly one row, so the result of Read is not
          // checked before columns 0 to 2 are read.
          reader.Read();
          string edition = reader.GetString(0);
          string version = reader.GetString(1);
          string servicePack = reader.GetString(2);

          // Only the first two dot-separated parts form the lookup key, so a version of
          // "15.0.2000.5" gives "15.0". That is why the case labels must match the server's own
          // formatting, such as "8.00" next to "10.0".
          string[] parts = version.Split('.');
          string versionReference = $"{parts[0]}.{parts[1]}";

          string productName = string.Empty;
          // compatibilityRequired stays 0 for unknown versions, so the later
          // CompatibilityLevelTooLow check can never fire for them.
          byte compatibilityRequired = 0;
          string recommendedCompatibilityLevel = "n/a";
          // Each known version key sets a display name, the minimum compatibility level the
          // database should have, and the label reported as RecommendedCompatibilityLevel.
          switch (versionReference)
          {
            case "8.00":
              productName = "Shiloh / Liberty";
              compatibilityRequired = 80;
              recommendedCompatibilityLevel = "SQL Server 2000";
              break;
            case "9.00":
              productName = "Yukon";
              compatibilityRequired = 90;
              recommendedCompatibilityLevel = "SQL Server 2005";
              break;
            case "10.0":
              productName = "Katmai";
              compatibilityRequired = 100;
              recommendedCompatibilityLevel = "SQL Server 2008";
              break;
            case "10.5":
              productName = "Kilimanjaro";
              compatibilityRequired = 100;
              recommendedCompatibilityLevel = "SQL Server 2008 R2";
              break;
            case "11.0":
              productName = "Denali";
              compatibilityRequired = 110;
              recommendedCompatibilityLevel = "SQL Server 2012";
              break;
            case "12.0":
              productName = "Hekaton";
              compatibilityRequired = 120;
              recommendedCompatibilityLevel = "SQL Server 2014";
              break;
            case "13.0":
              productName = "vNext";
              compatibilityRequired = 130;
              recommendedCompatibilityLevel = "SQL Server 2016";
              break;
            case "14.0":
              productName = "Helsinki";
              compatibilityRequired = 140;
              recommendedCompatibilityLevel = "SQL Server 2017";
              break;
            case "15.0":
              productName = "Aris";
              compatibilityRequired = 150;
              recommendedCompatibilityLevel = "SQL Server 2019";
              break;
            // Unknown keys keep compatibilityRequired at 0 and the recommendation at "n/a", and
            // only the name shows the raw key.
            default:
              productName = $"brand new SQL Server ({versionReference})";
              break;
          }

          info.SqlServer = $"{edition} {version} {servicePack} '{productName}'";
          // Single quotes are doubled because the name is spliced into SQL string literals in the
          // sys.databases and backup queries that follow.
          string quotedDatabaseName = info.DatabaseName.Replace("'", "''");
          // The unboxing cast requires the scalar to arrive as a System.Byte, which matches the
          // tinyint column. Any other type throws, and the outer catch then ends the collection.
          byte currentCatalogCompatibilityLevel =
            (byte)DataRepository.Provider.ExecuteScalar(CommandType.Text,
                                                        $"select compatibility_level from sys.databases where name= '{quotedDatabaseName}'");

          info.CompatibilityLevelCode = currentCatalogCompatibilityLevel.ToString();
          // Level 100 maps to one label that covers both releases sharing it; unlisted levels show
          // their raw number.
          switch (currentCatalogCompatibilityLevel)
          {
            case 80:
              info.CompatibilityLevel = "SQL Server 2000";
              break;
            case 90:
              info.CompatibilityLevel = "SQL Server 2005";
              break;
            case 100:
              info.CompatibilityLevel = "SQL Server 2008 (R2)";
              break;
            case 110:
              info.CompatibilityLevel = "SQL Server 2012";
              break;
            case 120:
              info.CompatibilityLevel = "SQL Server 2014";
              break;
            case 130:
              info.CompatibilityLevel = "SQL Server 2016";
              break;
            case 140:
              info.CompatibilityLevel = "SQL Server-2017";
              break;
            case 150:
              info.CompatibilityLevel = "SQL Server-2019";
              break;
            default:
              info.CompatibilityLevel = $"brand new SQL Server ({currentCatalogCompatibilityLevel})";
              break;
          }
          info.RecommendedCompatibilityLevel = recommendedCompatibilityLevel;

          byte recoveryModel = (byte)DataRepository.Provider.ExecuteScalar(CommandType.Text,
                                                                           $"select recovery_model from sys.databases where name= '{quotedDatabaseName}'");
          // The sys.databases codes 1, 2 and 3 are mapped here. Any other value reads "unknown"
          // and, not being 3, still triggers the recovery-model warning below.
          switch (recoveryModel)
          {
            case 1: info.RecoveryModel = "Full"; break;
            case 2: info.RecoveryModel = "Bulk logged"; break;
            case 3: info.RecoveryModel = "Simple"; break;
            default: info.RecoveryModel = "unknown"; break;
          }
          info.AutoShrink = (bool)DataRepository.Provider.ExecuteScalar(CommandType.Text,
                                                                        $"select is_auto_shrink_on from sys.databases where name= '{quotedDatabaseName}'");
          info.Encrypted = (bool)DataRepository.Provider.ExecuteScalar(CommandType.Text,
                                                                       $"select is_encrypted from sys.databases where name= '{quotedDatabaseName}'");

          // MAX over the left join returns one row even when no full backups (type 'd') are
          // recorded; in that case the value is DBNull.
          object valueLastBackup = DataRepository.Provider.ExecuteScalar(CommandType.Text,
                                                                         "SELECT MAX(backup_finish_date) FROM sys.sysdatabases db LEFT outer join msdb..backupset bk ON bk.database_name = db.name and bk.type = 'd' where db.name = '" +
                   quotedDatabaseName + "'");
          // A non-DBNull value is a DateTime. DaysSinceLastBackup is fractional, so a backup 36
          // hours ago gives 1.5.
          if (valueLastBackup.GetType() != typeof(DBNull))
          {
            info.LastBackup = (DateTime)valueLastBackup;
            info.DaysSinceLastBackup = (DateTime.Now - info.LastBackup).TotalDays;
          }
          else
          {
            // This code is only set when no backup exists; the age check below can overwrite
            // LastBackupWarning only when DaysSinceLastBackup exceeds 10.
            info.LastBackupWarning = "DBWasNeverBackupedUp";
          }

          // The join by file name pairs each file's size in pages with its used pages from
          // FILEPROPERTY, converted to decimal so it is read with GetDecimal.
          reader = DataRepository.Provider.ExecuteReader(CommandType.Text,
                                                                          @"select type, file_size= sysfiles.size, space_used = convert(decimal(20,0),fileproperty(sysfiles.name,'SpaceUsed')), sys.database_files.growth from sysfiles, sys.database_files where sysfiles.name = sys.database_files.name");
          int databaseFilesSize = 0;
          int databaseFilesSpaceUsed = 0;
          int transactionFilesSize = 0;
          int transactionFilesSpaceUsed = 0;
          while (reader.Read())
          {
            // Every type other than 0 is added to the transaction log totals.
            if (reader.GetByte(0) == 0) // data files
            {
              databaseFilesSize += reader.GetInt32(1);
              databaseFilesSpaceUsed += Convert.ToInt32(reader.GetDecimal(2));
            }
            else
            {
              transactionFilesSize += reader.GetInt32(1);
              transactionFilesSpaceUsed += Convert.ToInt32(reader.GetDecimal(2));
            }
          }
          // Sizes are counted in 8 KB pages. For example, 1280 pages * 8192 = 10,485,760 bytes.
          // The product is long arithmetic.
          info.SizeOfDatabaseFiles = databaseFilesSize * 8192L;
          // Integer division truncates: 1000 used of 1280 pages gives 100000 / 1280 = 78. A zero
          // total throws DivideByZeroException, which the outer catch absorbs, leaving all later
          // fields unset.
          info.PercentageUsedInDatabaseFiles = 100 * databaseFilesSpaceUsed / databaseFilesSize;
          info.SizeOfTransactionLogFiles = transactionFilesSize * 8192L;
          info.PercentageUsedInTransactionLogFiles = 100 * transactionFilesSpaceUsed / transactionFilesSize;

          // The current level is compared with the minimum chosen by the version switch above, so
          // a level-100 database on a server keyed "12.0" (minimum 120) is warned.
          if (currentCatalogCompatibilityLevel < compatibilityRequired)
            info.CompatibilityLevelWarning = "CompatibilityLevelTooLow";
          // Only the Simple model (3) avoids this warning.
          if (recoveryModel != 3)
            info.RecoveryModelWarning = "RecoveryModelIsNotPerformant";
          if (info.AutoShrink)
            info.AutoShrinkWarning = "AutoShrinkIsUsed";
          if (!info.Encrypted)
            info.EncryptionWarning = "EncryptionWarning";
          // When no backup was found, this check compares against the value DaysSinceLastBackup
          // already holds, because the field is never assigned in that branch.
          if (info.DaysSinceLastBackup > 10)
            info.LastBackupWarning = "LastBackupIsTooLongAgo";
          // The comparisons are strict, so exactly 95 percent does not warn.
          if (info.PercentageUsedInDatabaseFiles > 95)
            info.PercentageUsedInDatabaseFilesWarning = "LessAvailableFreeSpaceInDataFile";
          if (info.PercentageUsedInTransactionLogFiles > 95)
            info.PercentageUsedInTransactionLogFilesWarning = "LessAvailableFreeSpaceInTransactionLogFile";

          // @@SPID is a smallint, so the boxed value must be unboxed as short.
          info.SPID = (short)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT @@SPID");
          // timeticks is the microseconds-per-tick factor used by the three busy and idle
          // conversions below.
          int timeticks = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@TIMETICKS");
          info.MaxConnections = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@MAX_CONNECTIONS");
          // The busy and idle counters are in ticks, and multiplying by @@TIMETICKS (microseconds
          // per tick) converts them to microseconds. The product is taken as long, since it passes
          // the int range after about 35 minutes of busy time.
          info.CPUMicroSeconds = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@CPU_BUSY") * (long)timeticks;
          // Same tick-to-microsecond conversion as CPUMicroSeconds, widened to long for the same
          // reason.
          info.CPUIdleMicroSeconds = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT @@IDLE") * (long)timeticks;
          info.IOBusyMicroSeconds = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT @@IO_BUSY") * (long)timeticks;
          // @@LANGID is a smallint, hence the short cast, while @@LANGUAGE is read as a string.
          info.LanguageId = (short)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@LANGID");
          info.Language = (string)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@LANGUAGE");
          // The packet and disk counters are server-wide totals since the instance started, not
          // per-connection values.
          info.OutputPackets = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@PACK_SENT");
          info.InputPackets = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@PACK_RECEIVED");
          info.DiskReads = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT @@TOTAL_READ");
          info.DiskWrites = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "select @@TOTAL_WRITE");

          //DISTINCT - when disk having multiple mount points, avoid showing duplicate rows
          string query = "SELECT distinct(volume_mount_point), total_bytes as Size_in_Bytes, available_bytes as Free_in_Bytes, (select((available_bytes * 1.0) / (total_bytes * 1.0) * 100)) as FreePercentage FROM sys.master_files AS f CROSS APPLY sys.dm_os_volume_stats(f.database_id, f.file_id) group by volume_mount_point, total_bytes, available_bytes order by 1";
          // This inner catch swallows any failure of the volume query, so the database file
          // listing below still runs. VolumesInfo keeps whatever rows were added before the
          // failure.
          try
          {
            reader = DataRepository.Provider.ExecuteReader(CommandType.Text,
                                                           query);
            while (reader.Read())
            {
              string volumeName = reader.GetString(0);
              // Columns 1 and 2 are total_bytes and available_bytes; the FreePercentage column 3
              // is not read.
              long sizeInMB = reader.GetInt64(1);
              long freeSpaceInMB = reader.GetInt64(2);
              info.VolumesInfo.Add(new VolumeInfo(volumeName, sizeInMB, freeSpaceInMB));
            }
          }
          catch (Exception) { }

          // select * is read by ordinal position below, so the code depends on the column order of
          // sys.database_files.
          query = "select * from sys.database_files";
          reader = DataRepository.Provider.ExecuteReader(CommandType.Text, query);
          while (reader.Read())
          {
            // Size converts 8 KB pages to bytes in long arithmetic, while MaxSize and Growth are
            // stored in their raw units.
            DatabaseFileInfo dfi = new DatabaseFileInfo
            {
              Name = reader.GetString(5),
              PhysicalName = reader.GetString(6),
              Size = reader.GetInt32(9) * 8L * 1024,
              MaxSize = reader.GetInt32(10),
              Growth = reader.GetInt32(11),
              IsPercentGrowth = reader.GetBoolean(15),
            };
            // The type column at ordinal 2 decides the list: 0 means data file, and any other type
            // is treated as a log file.
            if (reader.GetByte(2) == 0)
              info.DataFiles.Add(dfi);
            else
              info.LogFiles.Add(dfi);
          }
          // The drive root is built from the first character of the physical path, so
          // "D:\Data\db.mdf" gives "D:\". This only matches volumes whose mount point is exactly a
          // drive root.
          IEnumerable<string> dataFilesDrives = info.DataFiles.Select(item => item.PhysicalName.Substring(0, 1) + ":\\");
          IEnumerable<string> logFilesDrives = info.LogFiles.Select(item => item.PhysicalName.Substring(0, 1) + ":\\");
          // Filtering the volumes, not the files, counts each matching volume once even when
          // several files share it. The sums add up the values VolumeInfo stores from the byte
          // columns.
          info.FreeDiskSpaceForDataFiles = info.VolumesInfo.Where(volume => dataFilesDrives.Contains(volume.VolumeName)).Sum(volume => volume.FreeDiskSpace);
          info.FreeDiskSpaceForLogFiles = info.VolumesInfo.Where(volume => logFilesDrives.Contains(volume.VolumeName)).Sum(volume => volume.FreeDiskSpace);
          info.TotalDiskSpaceForDataFiles = info.VolumesInfo.Where(volume => dataFilesDrives.Contains(volume.VolumeName)).Sum(volume => volume.TotalDiskSpace);
          info.TotalDiskSpaceForLogFiles = info.VolumesInfo.Where(volume => logFilesDrives.Contains(volume.VolumeName)).Sum(volume => volume.TotalDiskSpace);
          // These totals are the allocated file sizes in bytes from the loop above, not the space
          // used inside the files.
          info.UsedDiskSpaceForDataFiles = info.DataFiles.Sum(item => item.Size);
          info.UsedDiskSpaceForLogFiles = info.LogFiles.Sum(item => item.Size);

          // The CASE expressions turn numeric server properties into display text on the server
          // side, so every column except major and minor arrives as a string.
          query = "select serverproperty('productVersion') ProductBuildLevel " +
                  ",serverproperty('productLevel') SPLevel " +
                  ",CASE serverproperty('EngineEdition') " +
                  "WHEN 1 THEN 'Personal or Desktop Engine' " +
                  "WHEN 2 THEN 'Standard' " + "WHEN 3 THEN 'Enterprise' " +
                  "WHEN 4 THEN 'Express' " + "WHEN 5 THEN 'SQL Database' " +
                  "WHEN 6 THEN 'SQL Data Warehouse' " +
                  "WHEN 8 THEN 'Managed Instance' ELSE 'unknown' END AS EngineEdition " +
                  ",serverproperty('Collation') Collation_Type " +
                  ", CASE serverproperty('IsClustered') " +
                  "WHEN 0 THEN 'False' " + "WHEN 1 THEN 'True' END AS IsClustered " +
                  ",CASE SERVERPROPERTY('IsIntegratedSecurityOnly') WHEN 0 THEN 'SQL Server and Windows Authentication mode' WHEN 1 THEN 'Windows Authentication mode' ELSE 'unknown' END AS AuthenticationMode " +
                  ",SERVERPROPERTY('ProductMajorVersion') AS major " +
                  ",SERVERPROPERTY('ProductMinorVersion') AS minor";

          reader = DataRepository.Provider.ExecuteReader(CommandType.Text, query);

          // If no row is returned, these fields stay at their defaults.
          if (reader.Read())
          {
            info.ProductBuildlevel = reader.GetString(0);
            info.ServicePackLevel = reader.GetString(1);
            info.EngineEdition = reader.GetString(2);
            info.CollationType = reader.GetString(3);
            info.IsClustered = reader.GetString(4);
            info.AuthendicationMode = reader.GetString(5);
            // ProductMajorVersion and ProductMinorVersion can be NULL, so DBNull is turned into an
            // empty string first.
            info.MajorVersion = !reader.IsDBNull(6) ? reader.GetString(6) : string.Empty;
            info.MinorVersion = !reader.IsDBNull(7) ? reader.GetString(7) : string.Empty;
            // The fallback splits the build level, so "12.0.6024.0" gives major "12" and minor
            // "0".
            if(string.IsNullOrEmpty(info.MajorVersion))
            {
              string[] buildLevelParts = info.ProductBuildlevel.Split('.');
              info.MajorVersion = buildLevelParts[0];
              info.MinorVersion = buildLevelParts[1];
            }
          }
        }

      }
      catch (Exception) { }

      // Reached both on success and after any swallowed exception, so callers must expect partly
      // filled results.
      return info;
    }

    #endregion
  }
}
