/*
 * Checks that sync metadata added by one SyncRepository is found by a separately constructed one,
 * by remote id, by local path and in the full list, and that unknown keys give null. A GUID-based
 * remote id keeps this entry distinct from any left by earlier runs.
 */
using System;
using Obnolia.AkasaBochche.Sync;
using Xunit;

namespace Obnolia.AkasaBochche.Tests
{
    public class SyncRepositoryTest
    {
        [Fact]
        public void MetadataAddedByOneRepositoryIsFoundByANewOne()
        {
            var remoteId = "folder." + Guid.NewGuid();
            var localPath = "/sync/" + remoteId;
            // The first repository is discarded at once, so the second can find the entry only
            // through storage shared between instances.
            new SyncRepository().AddMetadata(new SyncMetadata { RemoteFolderId = remoteId, LocalFolderPath = localPath, Options = SyncOption.RemoteToLocal });

            var repository = new SyncRepository();
            Assert.Equal(localPath, repository.GetMetadataForRemote(remoteId).LocalFolderPath);
            Assert.Equal(remoteId, repository.GetMetadataForLocal(localPath).RemoteFolderId);
            Assert.Contains(repository.GetSyncMetadata(), m => m.RemoteFolderId == remoteId && m.Options == SyncOption.RemoteToLocal);
            // Lookups for unknown keys return null rather than throwing.
            Assert.Null(repository.GetMetadataForRemote("folder.unknown"));
            Assert.Null(repository.GetMetadataForLocal("/sync/unknown"));
        }
    }
}
