// Stand-in for the Wintellect.Sterling object database (not served by NuGet): only the members that this
// project calls. Each table is kept in memory by its key and written by Flush to an XML file in a folder
// under the working directory, from which a newly registered database reads it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Wintellect.Sterling.Database;
using Wintellect.Sterling.Server.FileSystem;

namespace Wintellect.Sterling
{
    public class SterlingEngine
    {
        public SterlingDatabase SterlingDatabase { get; private set; }

        public void Activate()
        {
            SterlingDatabase = new SterlingDatabase();
        }
    }

    public class SterlingDatabase
    {
        public ISterlingDatabaseInstance RegisterDatabase<T>(FileSystemDriver driver) where T : BaseDatabaseInstance, new()
        {
            var database = new T();
            database.Open(driver);
            return database;
        }
    }

    public interface ISterlingDatabaseInstance
    {
        void Save<T>(T instance) where T : class;

        T Load<T>(object key) where T : class;

        IEnumerable<TableKey<T, TKey>> Query<T, TKey>() where T : class;

        IEnumerable<TableIndex<T, TIndex, TKey>> Query<T, TIndex, TKey>(string indexName) where T : class;

        void Flush();
    }

    /// <summary>
    /// A row of a table found by its key
    /// </summary>
    public class TableKey<T, TKey>
    {
        public TKey Key { get; internal set; }

        public Lazy<T> LazyValue { get; internal set; }
    }

    /// <summary>
    /// A row of a table found by one of its indexes
    /// </summary>
    public class TableIndex<T, TIndex, TKey> : TableKey<T, TKey>
    {
        public TIndex Index { get; internal set; }
    }
}

namespace Wintellect.Sterling.Database
{
    public interface ITableDefinition
    {
    }

    public abstract class BaseDatabaseInstance : ISterlingDatabaseInstance
    {
        // Saves come from several threads at once: every access to the tables holds this lock.
        private readonly object _sync = new object();
        private FileSystemDriver _driver;
        private Dictionary<Type, Table> _tables;

        protected abstract List<ITableDefinition> RegisterTables();

        protected TableDefinition<T, TKey> CreateTableDefinition<T, TKey>(Func<T, TKey> keyFunction) where T : class
        {
            return new TableDefinition<T, TKey>(keyFunction);
        }

        internal void Open(FileSystemDriver driver)
        {
            _driver = driver;
            _tables = RegisterTables().Cast<Table>().ToDictionary(t => t.RowType);
            foreach (var table in _tables.Values)
            {
                table.Read(driver, GetType().Name);
            }
        }

        public void Save<T>(T instance) where T : class
        {
            lock (_sync)
            {
                // A save here only changes the table in memory and reaches disk at Flush, unlike
                // Sterling, which writes the instance through its driver as it is saved.
                Rows<T>().Put(instance);
            }
        }

        public T Load<T>(object key) where T : class
        {
            lock (_sync)
            {
                return (T)Rows<T>().Get(key);
            }
        }

        public IEnumerable<TableKey<T, TKey>> Query<T, TKey>() where T : class
        {
            lock (_sync)
            {
                // LazyValue here only wraps a row already held in memory, whereas Sterling's lazy
                // value loads the instance from its driver when first read.
                return ((TableDefinition<T, TKey>)Rows<T>()).Entries()
                    .Select(r => new TableKey<T, TKey> { Key = r.Key, LazyValue = new Lazy<T>(() => r.Value) })
                    .ToList();
            }
        }

        public IEnumerable<TableIndex<T, TIndex, TKey>> Query<T, TIndex, TKey>(string indexName) where T : class
        {
            lock (_sync)
            {
                var table = (TableDefinition<T, TKey>)Rows<T>();
                var index = (Func<T, TIndex>)table.Indexes[indexName];
                return table.Entries()
                    .Select(r => new TableIndex<T, TIndex, TKey> { Key = r.Key, Index = index(r.Value), LazyValue = new Lazy<T>(() => r.Value) })
                    .ToList();
            }
        }

        public void Flush()
        {
            lock (_sync)
            {
                foreach (var table in _tables.Values)
                {
                    table.Write(_driver, GetType().Name);
                }
            }
        }

        private Table Rows<T>()
        {
            // A type with no registered table throws KeyNotFoundException in this stub, unlike
            // Sterling, which throws its own table-not-found exception.
            return _tables[typeof(T)];
        }
    }

    public abstract class Table : ITableDefinition
    {
        internal abstract Type RowType { get; }

        internal abstract void Put(object row);

        internal abstract object Get(object key);

        internal abstract void Read(FileSystemDriver driver, string databaseName);

        internal abstract void Write(FileSystemDriver driver, string databaseName);
    }

    public class TableDefinition<T, TKey> : Table where T : class
    {
        private readonly Func<T, TKey> _keyFunction;
        private readonly Dictionary<TKey, T> _rows = new Dictionary<TKey, T>();

        internal TableDefinition(Func<T, TKey> keyFunction)
        {
            _keyFunction = keyFunction;
        }

        internal Dictionary<string, Delegate> Indexes { get; } = new Dictionary<string, Delegate>();

        internal override Type RowType
        {
            get { return typeof(T); }
        }

        internal IEnumerable<KeyValuePair<TKey, T>> Entries()
        {
            return _rows;
        }

        internal override void Put(object row)
        {
            _rows[_keyFunction((T)row)] = (T)row;
        }

        internal override object Get(object key)
        {
            T row;
            return _rows.TryGetValue((TKey)key, out row) ? row : null;
        }

        internal override void Read(FileSystemDriver driver, string databaseName)
        {
            foreach (var row in driver.Read<T>(databaseName))
            {
                Put(row);
            }
        }

        internal override void Write(FileSystemDriver driver, string databaseName)
        {
            driver.Write(databaseName, _rows.Values.ToList());
        }
    }

    public static class TableDefinitionExtensions
    {
        public static TableDefinition<T, TKey> WithIndex<T, TIndex, TKey>(this TableDefinition<T, TKey> table, string indexName, Func<T, TIndex> indexFunction) where T : class
        {
            table.Indexes[indexName] = indexFunction;
            return table;
        }
    }
}

namespace Wintellect.Sterling.Server.FileSystem
{
    /// <summary>
    /// Keeps each table in an XML file of the folder Sterling under the working directory
    /// </summary>
    public class FileSystemDriver
    {
        private readonly string _folder = Path.Combine(Environment.CurrentDirectory, "Sterling");

        internal List<T> Read<T>(string databaseName)
        {
            var file = FileFor<T>(databaseName);
            if (!File.Exists(file))
            {
                return new List<T>();
            }

            using (var stream = File.OpenRead(file))
            {
                return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(stream);
            }
        }

        internal void Write<T>(string databaseName, List<T> rows)
        {
            Directory.CreateDirectory(_folder);
            using (var stream = File.Create(FileFor<T>(databaseName)))
            {
                new XmlSerializer(typeof(List<T>)).Serialize(stream, rows);
            }
        }

        private string FileFor<T>(string databaseName)
        {
            return Path.Combine(_folder, databaseName + "." + typeof(T).FullName + ".xml");
        }
    }
}
