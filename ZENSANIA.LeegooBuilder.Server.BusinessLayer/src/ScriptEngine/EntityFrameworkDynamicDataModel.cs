/*
 * Holds one shared DbAdapter built from the data repository's connection string and tracks whether
 * it has finished loading. Initialize creates and configures the adapter, subscribes to its
 * finished-loading event and calls Load. The handler then queries the STAMM_KONTAKT collection and
 * only after that sets the initialized flag. UpdateEntities clears both flags, drops the current
 * adapter and reloads with asynchronous mode off. Errors from the queries are rethrown on the WPF
 * application dispatcher, not returned to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.EntitiesForScripting;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public sealed class EntityFrameworkDynamicDataModel
    {
        #region Fields

        bool _entityFrameworkInitialized = false;

        DbAdapter _entityDatabase = null;

        /// <summary>
        /// Read once, when the single instance is created; later reloads reuse this captured value.
        /// </summary>
        string _connectionString = DataRepository.Provider.ConnectionString;

        /// <summary>
        /// Set at the start of Initialize and not cleared there or in the handler, so a second call
        /// while loading or after a failed load returns at once; only UpdateEntities resets it.
        /// </summary>
        bool _initializing = false;
        bool _initialized = false;

        #endregion

        #region Properties

        /// <summary>
        /// Created eagerly; the private constructor keeps this the only instance.
        /// </summary>
        public static EntityFrameworkDynamicDataModel Instance { get; } = new EntityFrameworkDynamicDataModel();

        public DbAdapter DataBase => _entityDatabase;

        public bool Initialized => _initialized;

        #endregion

        #region Constructors

        EntityFrameworkDynamicDataModel()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// useAsynchronised goes into the adapter config and later decides whether the handler runs
        /// its queries on a background task or inline.
        /// </summary>
        public void Initialize(bool useAsynchronised = true)
        {
            if (_initialized || _initializing)
                return;

            _initializing = true;

            _entityDatabase = new DbAdapter(_connectionString, false);
            _entityDatabase.Config.Asynchronized = useAsynchronised;
            _entityDatabase.Config.BrowsePrimaryKeyColumns = true;
            _entityDatabase.Config.BrowseForeignKeyColumns = true;
            // Subscribed before Load so the handler is attached before loading can complete.
            _entityDatabase.OnFinishedLoading += _entityDatabase_OnFinishedLoading;
            _entityDatabase.Config.CollectionPostfixName = string.Empty;
            _entityDatabase.Load();
        }

        /// <summary>
        /// Needs a prior Initialize call, since the unsubscribe dereferences the current adapter.
        /// </summary>
        public void UpdateEntities()
        {
            _initialized = false;
            _initializing = false;
            _entityDatabase.OnFinishedLoading -= _entityDatabase_OnFinishedLoading;
            _entityDatabase = null;
            Initialize(false);
        }

        void _entityDatabase_OnFinishedLoading()
        {
            if (_entityDatabase.IsActive)
            {
                try
                {
                    if (_entityDatabase != null && _entityDatabase.Instance != null)
                    {
                        if (_entityDatabase.Config.Asynchronized)
                        {
                            // The task is not awaited, so in asynchronous mode _initialized
                            // becomes true before these queries finish or fail.
                            _ = Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    _ = (_entityDatabase.Instance.STAMM_KONTAKT as System.Collections.Generic.IEnumerable<dynamic>).FirstOrDefault(item => item.STAMM_KONTAKT_ID == Guid.NewGuid());

                                    Guid id = Guid.Parse("{C488808C-BB6E-E611-80CC-005056A863FF}");

                                    _ = ((System.Collections.Generic.IEnumerable<dynamic>)_entityDatabase.Instance.STAMM_KONTAKT).Where(u => u.STAMM_KONTAKT_ID == id).FirstOrDefault();

                                    _ = (_entityDatabase.Instance.STAMM_KONTAKT as System.Collections.Generic.IEnumerable<dynamic>).FirstOrDefault(item => item.STAMM_KONTAKT_ID == id);
                                }
                                catch (Exception e)
                                {
                                    // Exceptions on the task are posted to the UI dispatcher and
                                    // thrown there, so they surface on that thread instead of
                                    // staying on the discarded task.
                                    _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        throw new Exception(string.Format("{0}", e.Message));
                                    }), Array.Empty<object>());
                                }
                            });
                        }
                        else
                        {
                            _ = (_entityDatabase.Instance.STAMM_KONTAKT as System.Collections.Generic.IEnumerable<dynamic>).FirstOrDefault(item => item.STAMM_KONTAKT_ID == Guid.NewGuid());
                        }
                    }
                }
                catch (Exception e)
                {
                    _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        throw new Exception(e.Message);
                    }), Array.Empty<object>());

                    // Returning here leaves _initialized false while _initializing stays true, so
                    // Initialize will not retry until UpdateEntities runs.
                    return;
                }

                _initialized = true;
            }
        }

        #endregion
    }
}
