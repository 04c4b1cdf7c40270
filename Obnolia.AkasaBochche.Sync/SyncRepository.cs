/*
 * Persists sync folder pairings in a Sterling file-system database. The constructor activates the
 * engine and registers SyncDb, whose one table keys SyncMetadata by RemoteFolderId and indexes it
 * by LocalFolderPath under "Local". Records are looked up either by remote key through Load or by
 * local path through that index.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obnolia.Wpf.Mvvm;
using Wintellect.Sterling;
using Wintellect.Sterling.Server.FileSystem;
using Wintellect.Sterling.Database;

namespace Obnolia.AkasaBochche.Sync
{
    public class SyncRepository
    {
        SterlingEngine _engine = new SterlingEngine();
        ISterlingDatabaseInstance _db;

        public SyncRepository()
        {
            // The engine is activated before RegisterDatabase is called on it.
            _engine.Activate();
            var driver = new FileSystemDriver();
            _db = _engine.SterlingDatabase.RegisterDatabase<SyncDb>(driver);
        }


        public SyncMetadata GetMetadataForLocal(string localPath)
        {
            var index = _db.Query<SyncMetadata, string, string>("Local");

            // The "Local" index is scanned once to test for a match and again to fetch it; null
            // means no record has that local path.
            if(index.Any(s => s.Index == localPath))
            {
                 return index.FirstOrDefault(f => f.Index == localPath).LazyValue.Value;
            }

            return null;
        }

        public SyncMetadata GetMetadataForRemote(string folderId)
        {
            return _db.Load<SyncMetadata>(folderId);
        }

        public void AddMetadata(SyncMetadata metadata)
        {
            _db.Save(metadata);
            // Flush is called after every save rather than batched.
            _db.Flush();
        }

        public IEnumerable<SyncMetadata> GetSyncMetadata()
        {
            // Select is deferred, so each LazyValue loads its full record only as the sequence is
            // enumerated.
            return _db.Query<SyncMetadata, string>().Select(s => s.LazyValue.Value);
        }
    }

    public enum SyncOption
    {
        RemoteToLocal,
        LocalToRemote,
        Disabled,
        Both,
    }

    public class SyncMetadata : PropertyChangedBase
    {
        public string RemoteFolderId { get; set; }

        public string LocalFolderPath { get; set; }

        public SyncOption Options { get; set; }

        public bool UseTransferLog { get; set; }
    }

    public class SyncDb : BaseDatabaseInstance
    {
        protected override List<ITableDefinition> RegisterTables()
        {
            // Records are keyed on RemoteFolderId, so saving metadata whose RemoteFolderId already
            // exists targets the same key.
            return new List<ITableDefinition>()
            {
              CreateTableDefinition<SyncMetadata,string>(s=> s.RemoteFolderId).WithIndex<SyncMetadata,string,string>("Local", s=> s.LocalFolderPath),
            };
        }
    }


}
