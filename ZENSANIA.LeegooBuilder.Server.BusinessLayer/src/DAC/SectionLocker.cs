/*
 * Keeps section locks as system event log rows, where Event is the section type name, Data1 the
 * locked key, Data2 an optional "processId|hostName" string and Creator the user the lock belongs
 * to. An instance is bound to one section type, key, user and Data2 value. LockSection,
 * UnLockSection and IsLockSection first call CheckIfSectionIsLockedByAnotherUser, whose error
 * carries the other owner's id in Tag. Changes go through the repository's Save, and its
 * CoreErrorInfo is handed back to the caller as it is. The static methods work across users or
 * section types without an instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC
{
    internal class SectionLocker
    {
        private readonly LockSectionType _lockSectionType;
        /// <summary>
        /// Matched against each row's Data1; several rows may share one key when they differ in
        /// Data2.
        /// </summary>
        private readonly string _lockData;
        /// <summary>
        /// Written to and matched against Data2; the locking methods treat it as the process and
        /// host text.
        /// </summary>
        private readonly string _additionalData;
        private readonly Guid _currentUserId;
        private readonly IIdentityService _identityService;

        /// <summary>
        /// Rows are found by the enum member's name, so renaming a member leaves rows already saved
        /// under the old name unmatched.
        /// </summary>
        private string LockSectionTypeAsString => _lockSectionType.ToString();

        public SectionLocker(IIdentityService identityService, LockSectionType lockSectionType, string lockData, Guid currentUserId, string additionalData = null)
        {
            _identityService = identityService;
            _lockSectionType = lockSectionType;
            _lockData = lockData;
            _additionalData = additionalData;
            _currentUserId = currentUserId;
        }

        private CoreErrorInfo DeleteLockSectionEntry(SystemEventLog lockingSystemEventLog, bool force = false)
        {
            // A missing row gives no error, so deleting a lock that does not exist counts as done.
            if (lockingSystemEventLog == null)
            {
                return null;
            }

            if (lockingSystemEventLog != null)
            {
                lockingSystemEventLog.MarkAsDeleted();
            }

            return _identityService.Repository<ISystemEventLogsRepository>().Save(lockingSystemEventLog);
        }

        /// <summary>
        /// Takes the first row for the key whatever its Data2, and hands it out even when the
        /// current user owns it, so callers can delete it. A row with a null Creator also differs
        /// from the user id and is reported as locked by someone else.
        /// </summary>
        private CoreErrorInfo CheckIfSectionIsLockedByAnotherUser(out SystemEventLog lockingSystemEventLog)
        {
            var lockedSectionEventLogs = _identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionTypeAsString);
            lockingSystemEventLog = lockedSectionEventLogs.FirstOrDefault(item => item.Data1 == _lockData);

            if (lockingSystemEventLog != null && (lockingSystemEventLog.Creator != _currentUserId))
            {
                return new CoreErrorInfo(new LockSectionException("Section is locked by other user", string.Empty))
                {
                    Tag = lockingSystemEventLog.Creator
                };
            }

            return null;
        }

        public CoreErrorInfo LockSection(bool ignoreLockForSameUserOnDifferentHost)
        {
            SystemEventLog lockingSystemEventLog;
            var errorInfo = CheckIfSectionIsLockedByAnotherUser(out lockingSystemEventLog);

            if (errorInfo != null)
            {
                return errorInfo;
            }

            var lockedSectionEventLogs = _identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionTypeAsString);

            // A row for the same key with the same Data2, ignoring case, means this process
            // already holds the lock, so nothing is saved.
            if (lockedSectionEventLogs.FirstOrDefault(item => item.Data1 == _lockData && string.Equals(item.Data2, _additionalData, StringComparison.InvariantCultureIgnoreCase)) != null)
            {
                return null;
            }

            // Any row still found here belongs to the current user, since other owners were
            // rejected above, but has a different Data2.
            var sectionEventsWithCurrentLock = lockedSectionEventLogs.FirstOrDefault(item => item.Data1 == _lockData);

            if (sectionEventsWithCurrentLock != null)
            {
                // Takes the lock over by rewriting Data2 on the existing row instead of adding a
                // second one.
                if (ignoreLockForSameUserOnDifferentHost)
                {
                    sectionEventsWithCurrentLock.Data2 = _additionalData;
                    return _identityService.Repository<ISystemEventLogsRepository>().Save(sectionEventsWithCurrentLock);
                }

                // The existing row's Data2 goes in as the exception's second argument, so the
                // caller can see which process and host hold it.
                return new CoreErrorInfo(new LockSectionException("Already locked by current user on other host or different local instance of Leegoo Builder", sectionEventsWithCurrentLock.Data2))
                {
                    Tag = sectionEventsWithCurrentLock.Creator
                };
            }

            // Creator is not set here; the ownership checks above rely on the value the saved row
            // ends up with.
            var systemEventLog = new SystemEventLog
            {
                SystemLogID = _identityService.Repository<ICoreUtilsRepository>().GetNewGuid(),
                Event = LockSectionTypeAsString,
                Data1 = _lockData,
                Data2 = _additionalData
            };

            return _identityService.Repository<ISystemEventLogsRepository>().Save(systemEventLog);
        }

        public CoreErrorInfo UnLockSection()
        {
            SystemEventLog lockingSystemEventLog;
            var errorInfo = CheckIfSectionIsLockedByAnotherUser(out lockingSystemEventLog);

            if (errorInfo != null)
            {
                return errorInfo;
            }

            // Deletes the first row for the key owned by the current user, whatever its Data2.
            return DeleteLockSectionEntry(lockingSystemEventLog, true);
        }

        /// <summary>
        /// Does not check who owns the lock. With no Data2 value, or with force, it deletes the
        /// first row for the key. Otherwise it deletes only the row whose Data2 equals ours exactly
        /// and case-sensitively, unlike the case-insensitive test in LockSection.
        /// </summary>
        public CoreErrorInfo DeleteLockSectionEntry(bool force = false)
        {
            var lockedSectionEventLogs = _identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionTypeAsString).Where(item => item.Data1 == _lockData);
            var lockingSystemEventLog = string.IsNullOrEmpty(_additionalData) ? lockedSectionEventLogs.FirstOrDefault() : !force ? lockedSectionEventLogs.FirstOrDefault(item => string.Equals(item.Data2, _additionalData)) : lockedSectionEventLogs.FirstOrDefault();

            return DeleteLockSectionEntry(lockingSystemEventLog);
        }

        public Guid? LockSectionUser()
        {
            var lockedSectionEventLogs = _identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionTypeAsString).Where(item => item.Data1 == _lockData);

            // Uses the same matching as the non-forced delete, so with a Data2 value set, a lock
            // held by another process gives null.
            var lockingSystemEventLog = string.IsNullOrEmpty(_additionalData) ? lockedSectionEventLogs.FirstOrDefault() : lockedSectionEventLogs.FirstOrDefault(item => string.Equals(item.Data2, _additionalData));

            if (lockingSystemEventLog == null)
            {
                return null;
            }

            return lockingSystemEventLog.Creator;
        }

        /// <summary>
        /// Reads the first row for the key whatever its Data2. For example, Data2 "1234|HOST" gives
        /// processId 1234 and hostName "HOST", while "1234" alone gives a null hostName.
        /// </summary>
        public void GetLockSectionDetails(out int? processId, out string hostName)
        {
            var lockedSectionEventLogs = _identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionTypeAsString);
            var sectionEventsWithCurrentLock = lockedSectionEventLogs.FirstOrDefault(item => item.Data1 == _lockData);

            string lockData = sectionEventsWithCurrentLock?.Data2;

            if (!string.IsNullOrEmpty(lockData))
            {
                var lockDataParts = lockData.Split("|");
                var processIdString = (lockDataParts.Any() ? lockDataParts.First() : null);
                processId = processIdString?.ToInt32();
                hostName = (lockDataParts.Length > 1 ? lockDataParts[1] : null);
                return;
            }

            processId = null;
            hostName = null;
        }
        /// <summary>
        /// A lock held by the current user, from any host, gives null just like no lock.
        /// </summary>
        public CoreErrorInfo IsLockSection()
        {
            SystemEventLog lockingSystemEventLog;
            var errorInfo = CheckIfSectionIsLockedByAnotherUser(out lockingSystemEventLog);

            if (errorInfo != null)
            {
                return errorInfo;
            }

            return null;
        }

        /// <summary>
        /// Removes the user's locks for every section type. When both additionalData and the row's
        /// Data2 are set, the row is removed only if it names this machine and its process id is
        /// not a running process with the current process's name. For example, "1234|THISPC" with
        /// process 1234 gone is removed. Only whether additionalData is set matters; its value is
        /// never compared.
        /// </summary>
        public static CoreErrorInfo UnLockAllSectionsForCurrentUser(IIdentityService identityService, string additionalData, Guid currentUserId)
        {
            var lockingSystemEventLogs = new SystemEventLogs();

            foreach (LockSectionType lockSectionType in Enum.GetValues(typeof(LockSectionType)))
            {
                var lockedSectionEventLogs = identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(lockSectionType.ToString());
                // The process list is read once per section type and is used for every row of that
                // type.
                var processes = Process.GetProcesses();

                foreach (var lockSectionEventLog in lockedSectionEventLogs)
                {
                    if (lockSectionEventLog.Creator != currentUserId)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(additionalData) && !string.IsNullOrEmpty(lockSectionEventLog.Data2))
                    {
                        var lockDataParts = lockSectionEventLog.Data2.Split("|");
                        var processIdString = (lockDataParts.Any() ? lockDataParts.First() : null);
                        var processId = processIdString != null ? processIdString.ToInt32() : -1;
                        var hostName = (lockDataParts.Length > 1 ? lockDataParts[1] : null);

                        if (!string.Equals(hostName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }

                        var process = processes.FirstOrDefault(item => item.Id == processId);

                        if (process != null && process.ProcessName.Equals(Process.GetCurrentProcess().ProcessName))
                        {
                            continue;
                        }
                    }

                    // Rows are gathered and saved together in one call after all section types are
                    // scanned.
                    lockingSystemEventLogs.Add(lockSectionEventLog);

                    lockSectionEventLog.MarkAsDeleted();
                }
            }

            return identityService.Repository<ISystemEventLogsRepository>().Save(lockingSystemEventLogs);
        }

        /// <summary>
        /// Maps each row's Data1, read as a Guid, to its Creator, and skips rows where either is
        /// null. Two rows with the same key make Dictionary.Add throw.
        /// </summary>
        public static Dictionary<Guid, Guid> LoadLocksBySectionType(IIdentityService identityService, LockSectionType lockSectionType)
        {
            var result = new Dictionary<Guid, Guid>();

            foreach (var sectionEvent in identityService.Repository<ISystemEventLogsRepository>().LoadByEventName(lockSectionType.ToString()))
            {
                var key = sectionEvent.Data1?.ToGuidOrDefault();

                if (sectionEvent.Creator != null && key != null)
                    result.Add(key.Value, sectionEvent.Creator.Value);
            }

            return result;
        }
    }
}
