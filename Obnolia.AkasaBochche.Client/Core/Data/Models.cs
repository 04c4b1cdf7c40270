namespace Obnolia.AkasaBochche.Client.Core.Data
{
    using System;
    using System.Collections.Generic;

    using Obnolia.AkasaBochche.Sync;
    using Obnolia.Wpf.Mvvm;

    /// <summary>
    /// Represents all the sub folders/files located in a particular drive's folder
    /// </summary>
    public class Folders : PropertyChangedBase
    {
        private FolderData _currentFolderInformation;

        /// <summary>
        /// Gets or sets the information of the current folder here
        /// </summary>
        public FolderData CurrentFolderInformation
        {
            get
            {
                return this._currentFolderInformation;
            }

            set
            {
                // Assigning the same instance again raises no change notification.
                if (ReferenceEquals(this._currentFolderInformation, value))
                {
                    return;
                }

                this._currentFolderInformation = value;
                this.RaisePropertyChanged("CurrentFolderInformation");
            }
        }

        private List<FolderData> _data;

        /// <summary>
        /// Gets or sets the list of folders and files in the currently
        /// selected folder
        /// </summary>
        public List<FolderData> Data
        {
            get
            {
                return this._data;
            }

            set
            {
                // Only a new list raises a change. List has no change notification of its own, so
                // edits to its contents are not seen by bindings.
                if (ReferenceEquals(this._data, value))
                {
                    return;
                }

                this._data = value;
                this.RaisePropertyChanged("Data");
            }
        }
    }

    /// <summary>
    /// Represents a folder or a file in the drive
    /// </summary>
    public class FolderData
    {
        /// <summary>
        /// Gets or sets the id of the folder or file
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder or file
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type, such as folder, album, photo or file
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the size in bytes
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Gets or sets the time of creation
        /// </summary>
        public DateTime Created_time { get; set; }

        /// <summary>
        /// Gets or sets the time of the last update
        /// </summary>
        public DateTime Updated_time { get; set; }

        /// <summary>
        /// Gets or sets who the folder or file is shared with
        /// </summary>
        public SharedWith Shared_with { get; set; }

        /// <summary>
        /// Gets the size as a short text in bytes, KB or MB
        /// </summary>
        public string CalculateSize
        {
            get
            {
                // Binary units with at most one decimal, in the current culture: 1023 gives "1023
                // bytes", 1536 gives "1.5 KB", 1048576 gives "1 MB" and 2621440 gives "2.5 MB".
                // Larger sizes still show in MB.
                if (this.Size < 1024)
                {
                    return string.Format("{0} bytes", this.Size);
                }

                if (this.Size < 1024 * 1024)
                {
                    return string.Format("{0:0.#} KB", this.Size / 1024.0);
                }

                return string.Format("{0:0.#} MB", this.Size / (1024.0 * 1024.0));
            }
        }

        /// <summary>
        /// Gets the access type of the sharing
        /// </summary>
        public string Share_type
        {
            get
            {
                // Null when Shared_with is not set.
                return this.Shared_with == null ? null : this.Shared_with.Access;
            }
        }

        /// <summary>
        /// Gets the number of rows that the border spans in the view of the folder
        /// </summary>
        public int RowCountForBorder
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// Gets the sync metadata of the folder, or null where it isn't synchronised
        /// </summary>
        public SyncMetadata IsLocallySynced
        {
            get
            {
                // The repository is resolved and queried by Id on every read, so each binding
                // evaluation makes a new lookup.
                return App.Resolve<SyncRepository>().GetMetadataForRemote(this.Id);
            }
        }
    }

    /// <summary>
    /// Represents the logged in user
    /// </summary>
    public class User
    {
        /// <summary>
        /// Gets or sets the id of the user
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the full name of the user
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the first name of the user
        /// </summary>
        public string First_name { get; set; }

        /// <summary>
        /// Gets or sets the last name of the user
        /// </summary>
        public string Last_name { get; set; }

        /// <summary>
        /// Gets or sets the email of the user
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the link of the user's picture
        /// </summary>
        public string Picture { get; set; }
    }

    /// <summary>
    /// Represents a file with its images and icons
    /// </summary>
    public class Files
    {
        /// <summary>
        /// Gets or sets the name of the file
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the link of the file's source
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the link of the file's icon
        /// </summary>
        public string Icon_Link { get; set; }

        /// <summary>
        /// Gets or sets the link of the file's image in the drive
        /// </summary>
        public string SkyDriveImage { get; set; }

        /// <summary>
        /// Gets or sets the icon shown for the file
        /// </summary>
        public object InternalIcon { get; set; }

        /// <summary>
        /// Gets or sets the link of the icon shown for the file
        /// </summary>
        public string InternalIcon_Link { get; set; }
    }

    /// <summary>
    /// Represents a person or an entity that physically owns the work place
    /// </summary>
    public class Employer
    {
        /// <summary>
        /// Gets or sets the Name of the employer
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Represents a position in an organization or firm.
    /// </summary>
    public class Position
    {
        /// <summary>
        /// Gets or sets the name of the position
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// A work position a person has at a location employed at
    /// by a person
    /// </summary>
    public class Work
    {
        /// <summary>
        /// Gets or sets the employer
        /// </summary>
        public Employer Employer { get; set; }

        /// <summary>
        /// Gets or sets the position
        /// </summary>
        public Position Position { get; set; }
    }

    /// <summary>
    /// Collection of all the types of addresses
    /// </summary>
    public class Addresses
    {
        /// <summary>
        /// Gets or sets the address at personal location
        /// </summary>
        public Personal Personal { get; set; }

        /// <summary>
        /// Gets or sets the address for the business
        /// </summary>
        public Business Business { get; set; }
    }

    /// <summary>
    /// Represents the address at a personal location
    /// </summary>
    public class Personal
    {
    }

    /// <summary>
    /// Represents the address of a business
    /// </summary>
    public class Business
    {
    }

    /// <summary>
    /// Collection of all the phone numbers for a person
    /// </summary>
    public class Phones
    {
        /// <summary>
        /// Gets or sets the personal phone of the person
        /// </summary>
        public string Personal { get; set; }

        /// <summary>
        /// Gets or sets the business number of the person
        /// </summary>
        public string Business { get; set; }

        public object Mobile { get; set; }
    }

    /// <summary>
    /// Represents the access type for a person
    /// </summary>
    public class SharedWith
    {
        /// <summary>
        /// Gets or sets the access type
        /// </summary>
        public string Access { get; set; }
    }

    /// <summary>
    /// Represents the person who created the object in question
    /// </summary>
    public class From
    {
        /// <summary>
        /// Gets or sets the full name of the person
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id of the person
        /// </summary>
        public string Id { get; set; }
    }
}
