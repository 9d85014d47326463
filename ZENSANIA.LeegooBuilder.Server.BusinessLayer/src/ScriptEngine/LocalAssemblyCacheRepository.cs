/*
 * Keeps a per-database list of compiled script assemblies cached on local disk, persisted as XML,
 * and hands them back by hash. One lazily created instance loads its XML on first access from a
 * folder built from the executing assembly version and the database and server names. Add records
 * a script and evicts entries with the same script key or hash, moving their dll and pdb into a
 * temp subfolder before saving. GetAssemblyByHashCode loads the cached assembly and drops entries
 * whose file is missing or fails to load. Caches of other versions or databases can be scanned to
 * copy a compilable assembly into the current folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	/// <summary>
	/// Deriving from the entry list lets XmlSerializer write and read the entries as the collection
	/// itself.
	/// </summary>
	public class LocalAssemblyCacheRepository : List<LocalAssemblyRepositoryEntry>
	{
		private const string LocalAssemblyCacheRepositoryFileName = "LocalAssemblyCacheRepository.xml";

        private LocalAssemblyCacheRepository() { }

	    /// <summary>
	    /// Only SingleInstance passes true, so only that instance reads the XML file at
	    /// construction.
	    /// </summary>
	    private LocalAssemblyCacheRepository(bool loadXml)
	    {
	        if (loadXml)
	        {
	            Load();
	        }
	    }

		/// <summary>
		/// Volatile together with the second null check under the lock keeps concurrent first
		/// callers from building two instances.
		/// </summary>
		private static volatile LocalAssemblyCacheRepository _singleInstance = null;
		private static object _lock = new object();

		public static LocalAssemblyCacheRepository SingleInstance
		{
			get
			{
				if (_singleInstance == null)
				{
					lock (_lock)
					{
						if (_singleInstance == null)
						{
							_singleInstance = new LocalAssemblyCacheRepository(true);
						}
					}
				}

				return _singleInstance;
			}
		}

		/// <summary>
		/// Static lock guarding the entry list in Add, ExistsByScriptId, Remove and
		/// GetAssemblyByHashCode.
		/// </summary>
		private static object _entryLock = new object();

		public void Add(CustomScriptDto customScript, string md5Hash, string md5HashWithoutVersion)
		{
			lock (_entryLock)
			{
				// An entry whose ScriptVersionId is already listed makes this call do nothing, not
				// even save.
				if (!this.Any(item => item.ScriptId.Equals(customScript.ScriptVersionId)))
				{
				        var entry = new LocalAssemblyRepositoryEntry
				        {
				            ScriptId = customScript.ScriptVersionId,
				            ScriptsKpId = customScript.ScriptsKpId,
				            Name = customScript.Name,
				            Version = customScript.Version,
				            CustomScriptType = customScript.Type,
				            HashCode = md5Hash,
				            HashCodeWithoutVersion = md5HashWithoutVersion,
				            AssemblyLocation = customScript.AssemblyLocation,
				            CanCompile = customScript.CanCompile.GetValueOrDefault()
				        };
				        
				        // Example: entries for versions 1 and 2 of ScriptsKpId 7 are both evicted
				        // when version 3 of script 7 is added.
				        var itemsToRemove = this.Where(item => item.ScriptsKpId == customScript.ScriptsKpId).ToList();

				        var entryByHashCode =
				            this.FirstOrDefault(item => item.HashCode == md5Hash);

				        // Also evicts one entry with the same hash under another script key, so
				        // each hash stays unique in the list.
				        if (entryByHashCode != null && !itemsToRemove.Contains(entryByHashCode))
				        {
				            itemsToRemove.Add(entryByHashCode);   
				        }
                        
				        itemsToRemove.ForEach(item =>
				        {
				            var localAssemblyLocation = item.AssemblyLocation;
				            if (localAssemblyLocation != null)
				            {
				                if (File.Exists(localAssemblyLocation))
				                {
				                    // Files are moved rather than deleted; the GUID suffix keeps
				                    // repeated file names from colliding in the temp folder.
				                    File.Move(localAssemblyLocation, Path.Combine(Path.Combine(LocalFolderName, "temp"),
				                        Path.GetFileName(localAssemblyLocation) + Guid.NewGuid()));

				                    // The pdb is taken to sit beside the dll with the same base
				                    // name and is moved only when the dll existed.
				                    localAssemblyLocation = Path.ChangeExtension(item.AssemblyLocation, ".pdb");
				                    File.Move(localAssemblyLocation, Path.Combine(Path.Combine(LocalFolderName, "temp"),
				                        Path.GetFileName(localAssemblyLocation) + Guid.NewGuid()));
				                }

				                // Entries whose file is already gone are still removed, but
				                // entries with a null AssemblyLocation are kept.
				                Remove(item);
				            }
				        });

				    // Resolves to the list's own Add because the argument is an entry, then the
				    // whole list is written back.
				    Add(entry);
					Save();
				}
			}
		}

		string _localFolderName;
		/// <summary>
		/// Computed once and cached; e.g. database "Db" on server "srv\inst" becomes folder
		/// "Db@srvinst" after invalid file-name characters are stripped, under
		/// WorkFolder\&lt;assembly version&gt;.
		/// </summary>
		public string LocalFolderName
		{
		    get
		    {
		        if (String.IsNullOrEmpty(_localFolderName))
		        {
		            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

		            var connectionStringBuilder =
		                new System.Data.SqlClient.SqlConnectionStringBuilder(DataRepository.Provider.CurrentDatabase
		                    .ConnectionStringWithoutCredentials);
		            var databaseName = connectionStringBuilder.InitialCatalog;
		            var serverName = connectionStringBuilder.DataSource;


		            var folder = $"{databaseName}@{serverName}";
		            folder = Path.GetInvalidFileNameChars().Aggregate(folder, (current, c) => current.Replace(c.ToString(),
		                string.Empty));
		            _localFolderName = Path.Combine(WorkFolder, version, folder);
		        }

		        return _localFolderName;
		    }
		}

	    private string WorkFolder
	    {
	        get
	        {
	            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LB.Net",
	                "LeegooBuilder.LAC");
	        }
	    }

	    public static List<CustomScriptType> AlreadyPreCompiledScriptTypes = new List<CustomScriptType>();

		static object _lockOutdatedRepositoryEntries = new object();

		/// <summary>
		/// Prefers an exact hash match and falls back to the version-independent hash; on success
		/// the dll and pdb are copied into LocalFolderName\&lt;script type&gt;, the script is
		/// pointed at the copy and registered through Add.
		/// </summary>
		public bool TryToCopyValidPrecompiledScriptFromOutdatedLocalAssemblyCache(CustomScriptDto script,
			string hashCode, string hashCodeWithoutVersion)
		{
			var result = false;
			
			lock (_lockOutdatedRepositoryEntries)
			{

				var value =
					OutdatedRepositoryEntries.FirstOrDefault(item => item.HashCode == hashCode) ??
					OutdatedRepositoryEntries.FirstOrDefault(item => item.HashCodeWithoutVersion == hashCodeWithoutVersion);

				if (value != null)
				{
					var validLocalAssemblyLocation = value.AssemblyLocation;
					if (validLocalAssemblyLocation != null)
					{
						var validLocalPdbLocation = Path.ChangeExtension(validLocalAssemblyLocation, ".pdb");

						var newWorkFolder = Path.Combine(LocalFolderName, script.Type.ToString());
						Directory.CreateDirectory(newWorkFolder);

						var newAssemblyLocation = Path.Combine(newWorkFolder,
							Path.GetFileName(validLocalAssemblyLocation));

						// An existing file at the target is never overwritten; the call then
						// returns false.
						if (!File.Exists(newAssemblyLocation) && File.Exists(validLocalAssemblyLocation))
						{
							File.Copy(validLocalAssemblyLocation, newAssemblyLocation);
							File.Copy(validLocalPdbLocation, Path.Combine(newWorkFolder, Path.GetFileName(validLocalPdbLocation)));

							script.AssemblyLocation = newAssemblyLocation;
							script.CanCompile = value.CanCompile;
							Add(script, hashCode, hashCodeWithoutVersion);

							Save();

							result = true;
						}
					}
				}

			}

			return result;
		}

		List<LocalAssemblyRepositoryEntry> _outdatedRepositoryEntries;

		/// <summary>
		/// Built once on first access by walking WorkFolder two levels deep, matching the
		/// &lt;version&gt;\&lt;database@server&gt; layout of LocalFolderName, so the current
		/// folder's XML is read too; only entries that can compile are kept.
		/// </summary>
		List<LocalAssemblyRepositoryEntry> OutdatedRepositoryEntries
		{
			get
			{
				if (_outdatedRepositoryEntries == null)
				{
					lock (_lockOutdatedRepositoryEntries)
					{
						_outdatedRepositoryEntries = new List<LocalAssemblyRepositoryEntry>();
						foreach (var hashCodeFolder in Directory.GetDirectories(WorkFolder))
						{
							foreach (var hashCodeFolders in Directory.GetDirectories(hashCodeFolder))
							{
								var fileName = Path.Combine(hashCodeFolders, LocalAssemblyCacheRepositoryFileName);
								if (File.Exists(fileName))
								{
									var serializer = new XmlSerializer(typeof (LocalAssemblyCacheRepository));
									using (var reader = XmlReader.Create(fileName))
									{
										var repo = (LocalAssemblyCacheRepository) serializer.Deserialize(reader);
										foreach (var entry in repo)
										{
											if (entry.CanCompile)
											{
												_outdatedRepositoryEntries.Add(entry);
											}
										}
									}
								}
							}
						}
					}
				}


				return _outdatedRepositoryEntries;
			}
		}

		/// <summary>
		/// Matches on ScriptVersionId, the same key Add uses to skip duplicates.
		/// </summary>
		public bool ExistsByScriptId(CustomScriptDto customScript)
		{
			lock (_entryLock)
			{
				return this.Any(item => item.ScriptId.Equals(customScript.ScriptVersionId));
			}
		}


		/// <summary>
		/// Saves even when no entry matched.
		/// </summary>
		public void Remove(CustomScriptDto customScript)
		{
			lock (_entryLock)
			{
				var entry = this.FirstOrDefault(item => item.ScriptId.Equals(customScript.ScriptVersionId));

				if (entry != null)
				{
					this.Remove(entry);
				}

				Save();
			}
		}

		/// <summary>
		/// foundInCache is true whenever an entry has the hash, canCompile comes from that entry,
		/// and canLoad becomes true only after a successful load.
		/// </summary>
		public Assembly GetAssemblyByHashCode(string hashCode, out bool foundInCache, out bool canLoad, out bool canCompile)
		{
			canLoad = false;
			canCompile = false;

			lock (_entryLock)
			{
				{
					// Add keeps at most one entry per hash; SingleOrDefault throws if two share
					// one.
					var entry = this.SingleOrDefault(item => item.HashCode.Equals(hashCode));
					foundInCache = entry != null;

					canCompile = entry?.CanCompile ?? false;

					if (!canCompile)
						return null;

					if (entry?.AssemblyLocation == null)
					{
						return null;
					}

					if (!File.Exists(entry.AssemblyLocation))
					{
						// Dropping the stale entry makes the next lookup report it as not found in
						// the cache.
						Remove(entry);
						Save();

						return null;
					}

					try
					{
						var result = Assembly.LoadFrom(entry.AssemblyLocation);
						canLoad = true;

						return result;
					}
					catch (Exception)
					{
						// An assembly that fails to load is dropped likewise.
						Remove(entry);
						Save();

						return null;
					}
				}
			}
		}

		string FileName
		{
			get
			{
				// Creating the folder on each access lets Save and Load run without any prior
				// setup.
				Directory.CreateDirectory(LocalFolderName);

				return Path.Combine(LocalFolderName, LocalAssemblyCacheRepositoryFileName);
			}
		}

		static object _lockSave = new object();

		/// <summary>
		/// Overwrites the file with the full current list; the static lock serializes concurrent
		/// writers.
		/// </summary>
		void Save()
		{
			lock (_lockSave)
			{
				var serializer = new XmlSerializer(GetType());
				using (var writer = XmlWriter.Create(FileName))
				{
					serializer.Serialize(writer, this);
				}
			}
		}

		/// <summary>
		/// Replaces the in-memory list with the file's contents; a missing file leaves it empty,
		/// and any error is logged and rethrown, so SingleInstance fails too.
		/// </summary>
		void Load()
		{
			try
			{
				if (File.Exists(FileName))
				{
					var serializer = new XmlSerializer(typeof (LocalAssemblyCacheRepository));
					using (var reader = XmlReader.Create(FileName))
					{
						var repo = (LocalAssemblyCacheRepository) serializer.Deserialize(reader);

						Clear();
						foreach (var entry in repo)
						{
							Add(entry);
						}
					}
				}
			}
			catch (Exception ex)
			{
			    Console.WriteLine(ex);
			    throw;
			}
		}
	}
}
