/*
 * Tests three parts of the client: a drive's back and forward stacks move the shown folder and can
 * no longer navigate once the folder data is set to null; a synchronisation task takes a completed
 * copy's status and then its result path; and folder types and sizes read as expected.
 */
using System.Collections.Generic;
using System.Linq;
using Obnolia.AkasaBochche.Client;
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.AkasaBochche.Client.ViewModels;
using Obnolia.Wpf.Mvvm.Async;
using Xunit;

namespace Obnolia.AkasaBochche.Tests
{
    public class ClientTest
    {
        [Fact]
        public void DriveGoesBackAndForwardAndForgetsBothWithoutData()
        {
            Folders root = new Folders(), docs = new Folders(), photos = new Folders();
            var drive = new CloudDriveViewModel(null, null) { RootData = root };
            // opening a folder pushes the shown one on the back stack
            drive.BackStack.Push(drive.RootData);
            drive.RootData = docs;
            drive.BackStack.Push(drive.RootData);
            drive.RootData = photos;

            // The back stack holds root then docs, so going back shows docs and moves photos to
            // the forward stack.
            drive.GoBackCommand.Execute(null);
            Assert.Same(docs, drive.RootData);
            drive.GoForwardCommand.Execute(null);
            // The second forward finds the forward stack empty and leaves photos shown.
            drive.GoForwardCommand.Execute(null);
            Assert.Same(photos, drive.RootData);
            Assert.False(drive.ForwardStack.CanNavigate);

            drive.GoBackCommand.Execute(null);
            // After this back, each stack holds one folder, so both must be cleared by setting the
            // data to null.
            drive.RootData = null;
            Assert.False(drive.BackStack.CanNavigate);
            Assert.False(drive.ForwardStack.CanNavigate);
        }

        [Fact]
        public void SynchronizationTaskTakesTheStatusThenThePathOnCompletion()
        {
            var copy = AsyncOperationsFactory.Create<string>();
            var task = new SynchronizationTask(copy.Operation) { LocalPath = "file.b2 from Docs" };
            var changes = new List<string>();
            task.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            Assert.Equal(OperationStatus.Started, task.OperationalStatus);

            // Completion with the copied file's path replaces the placeholder LocalPath, and the
            // expected change list also requires the status to be raised before the path.
            copy.OperationCompleted("/sync/Docs/report.txt");

            Assert.Equal(OperationStatus.Completed, task.OperationalStatus);
            Assert.Equal("/sync/Docs/report.txt", task.LocalPath);
            Assert.Equal(new[] { "OperationalStatus", "LocalPath" }, changes);
        }

        [Fact]
        public void FoldersAndAlbumsOpenAndSizesReadShort()
        {
            Assert.True(new FolderData { Type = "folder" }.IsFolder());
            Assert.True(new FolderData { Type = "album" }.IsFolder());
            Assert.False(new FolderData { Type = "file" }.IsFolder());
            // The three sizes trace the unit steps: 512 stays in bytes, 3072 reads as 3 KB, and
            // 2097152 reads as 2 MB, so each unit is 1024 of the one below.
            Assert.Equal(
                new[] { "512 bytes", "3 KB", "2 MB" },
                new long[] { 512, 3 * 1024, 2 * 1024 * 1024 }.Select(s => new FolderData { Size = s }.CalculateSize));
        }
    }
}
