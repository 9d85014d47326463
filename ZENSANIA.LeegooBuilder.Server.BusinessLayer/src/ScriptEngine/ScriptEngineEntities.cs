/*
 * Wraps the shared EntityFrameworkDynamicDataModel singleton so script code can get, create, add,
 * delete, save and cancel records using object and string parameters. The constructor starts
 * initialisation and reuses an instance that already exists. Each data method first waits in
 * CheckIfInitialized until the model reports it is initialized, then forwards to the model's
 * DataBase. The Instance, IsActive and ContextType properties skip that wait and read DataBase
 * directly.
 */
using System;
using System.Threading;
using System.Data.Entity.Validation;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ScriptEngineEntities
    {
        /// <summary>
        /// Upper limit for CheckIfInitialized; with 250 ms polls this allows about 180 checks
        /// before a TimeoutException.
        /// </summary>
        const int TimeOutSeconds = 45;

        public ScriptEngineEntities()
        {
            EntityFrameworkDynamicDataModel.Instance.Initialize(useIfAlreadyInstantiated: true);
        }
        public object Instance
        {
            get { return (EntityFrameworkDynamicDataModel.Instance.DataBase.Instance); }
        }
        public bool IsActive
        {
            get { return (EntityFrameworkDynamicDataModel.Instance.DataBase.IsActive); }
        }
        public Type ContextType
        {
            get { return (EntityFrameworkDynamicDataModel.Instance.DataBase.ContextType); }
        }
        /// <summary>
        /// Blocks the calling thread, polling every 250 ms, and returns at once if the model is
        /// already initialized. The elapsed time is measured against UtcNow, so a local
        /// daylight-saving change cannot shorten or stretch the wait.
        /// </summary>
        void CheckIfInitialized()
        {
            var timeOutCounterDateTime = DateTime.UtcNow;

            while (EntityFrameworkDynamicDataModel.Instance.Initialized == false)
            {
                Thread.Sleep(250);

                if ((DateTime.UtcNow - timeOutCounterDateTime).TotalSeconds > TimeOutSeconds)
                    throw new TimeoutException("entity framework took too long to be initialized");
            }
        }
        public object Get(string TableName)
        {
            CheckIfInitialized();
            return EntityFrameworkDynamicDataModel.Instance.DataBase.Get(TableName);
        }
        public object New(object dbSet)
        {
            CheckIfInitialized();
            // The dynamic cast makes the DataBase overload be chosen at run time from the
            // argument's actual type instead of from object; the other dynamic calls below work
            // the same way.
            return EntityFrameworkDynamicDataModel.Instance.DataBase.New((dynamic)dbSet);
        }
        public object New(string TableName)
        {
            CheckIfInitialized();
            return EntityFrameworkDynamicDataModel.Instance.DataBase.New(TableName);
        }
        public void Add(object obj)
        {
            CheckIfInitialized();
            EntityFrameworkDynamicDataModel.Instance.DataBase.Add((dynamic)obj);
        }
        public void Add(object MasterObject, object DetailObject, string ConnectorField)
        {
            CheckIfInitialized();
            EntityFrameworkDynamicDataModel.Instance.DataBase.Add((dynamic)MasterObject, (dynamic)DetailObject, ConnectorField);
        }
        public void Add(object MasterObject, object DetailObject)
        {
            CheckIfInitialized();
            EntityFrameworkDynamicDataModel.Instance.DataBase.Add((dynamic)MasterObject, (dynamic)DetailObject);
        }
        public void Delete(object obj)
        {
            CheckIfInitialized();
            EntityFrameworkDynamicDataModel.Instance.DataBase.Delete((dynamic)obj);
        }

        public void SaveChanges()
        {
            CheckIfInitialized();
            EntityFrameworkDynamicDataModel.Instance.DataBase.Save();
        }

        public void Cancel()
        {
            CheckIfInitialized();
            EntityFrameworkDynamicDataModel.Instance.DataBase.Cancel();
        }
    }
}
