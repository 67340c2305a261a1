/*
 * Caches data modules by name. GetDataModul returns the cached instance or asks the subclass's
 * CreateDataModul for a new one, all under one lock, so concurrent callers asking for the same
 * name get a single instance.
 */
using System.Collections.Generic;
using LorleVel;

namespace MeldaVex.DBLoader
{
    public abstract class DataModulProviderBase: IDataModulProvider
    {
        
        private readonly Dictionary<string, IDataModul> datamoduls = new Dictionary<string, IDataModul>();
        protected readonly object dictionaryLock = new object();

        protected DataModulProviderBase(DbController controller)
        {
            Controller = controller;
        }

        protected DbController Controller { get; }

        public abstract IDataModul CreateDataModul(string moduleName);

        public IDataModul GetDataModul(string moduleName)
        {
            IDataModul modul;
            lock (dictionaryLock)
            {
                if (!datamoduls.TryGetValue(moduleName, out modul))
                {
                    // CreateDataModul runs while the lock is held. A null result is not cached, so
                    // the next request for that name tries again.
                    modul = RegisterDataModul(moduleName);
                }
            }
            return modul;
        }

        public IDataModul UsedDataModul { get; set; }

        private IDataModul RegisterDataModul(string moduleName)
        {
            var modul = CreateDataModul(moduleName);
            if (modul != null)
            {
                datamoduls.Add(moduleName, modul);        
            }
            return modul;
        }
    }
}
