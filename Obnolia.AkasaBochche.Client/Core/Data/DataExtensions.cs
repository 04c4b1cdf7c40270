/*
 * Treats items whose Type is "folder" or "album" as folders.
 */
namespace Obnolia.AkasaBochche.Client.Core.Data
{
    public static class DataExtensions
    {
        public static bool IsFolder(this FolderData data)
        {
            return data.Type == "folder" || data.Type == "album";
        }
    }
}
