// Stand-in for Realm (Realms namespace; not served): an in-memory object store per database path.
// Objects added are kept by reference ("managed"): changing them inside Write changes the stored data, as
// with Realm's live objects. Every Realm opened on the same path sees the same objects until DeleteRealm.
using System.Reflection;

namespace Realms
{
    public class Realm : IDisposable
    {
        static readonly Dictionary<string, Store> Stores = new();

        readonly Store _store;
        int _writeDepth;

        Realm(RealmConfiguration config, Store store)
        {
            Config = config;
            _store = store;
        }

        public RealmConfiguration Config { get; }

        public bool IsInTransaction => _writeDepth > 0;

        public static Realm GetInstance(RealmConfiguration config)
        {
            Store? store;
            lock (Stores)
            {
                if (!Stores.TryGetValue(config.DatabasePath, out store))
                {
                    store = new Store(config.SchemaVersion);
                    Stores.Add(config.DatabasePath, store);
                }
            }
            lock (store.WriteLock)
            {
                if (store.SchemaVersion < config.SchemaVersion)
                {
                    config.MigrationCallback?.Invoke(new Migration(), store.SchemaVersion);
                    store.SchemaVersion = config.SchemaVersion;
                }
                else if (store.SchemaVersion > config.SchemaVersion)
                {
                    throw new InvalidOperationException($"Provided schema version {config.SchemaVersion} is less than last set version {store.SchemaVersion}.");
                }
            }
            return new Realm(config, store);
        }

        public static bool DeleteRealm(RealmConfiguration configuration)
        {
            lock (Stores)
            {
                return Stores.Remove(configuration.DatabasePath);
            }
        }

        // One write transaction at a time per database, as in Realm; nested writes on the same thread join it.
        public void Write(Action action)
        {
            lock (_store.WriteLock)
            {
                _writeDepth++;
                try
                {
                    action();
                }
                finally
                {
                    _writeDepth--;
                }
            }
        }

        public IQueryable<T> All<T>() where T : IRealmObject
        {
            return _store.Snapshot().OfType<T>().AsQueryable();
        }

        public T? Find<T>(string? primaryKey) where T : IRealmObject => FindByKey<T>(primaryKey);

        public T? Find<T>(long? primaryKey) where T : IRealmObject => FindByKey<T>(primaryKey);

        public T Add<T>(T obj, bool update = false) where T : IRealmObject
        {
            EnsureInTransaction();
            PropertyInfo? key = PrimaryKeyOf(typeof(T));
            lock (_store.Objects)
            {
                return AddLocked(obj, update, key);
            }
        }

        T AddLocked<T>(T obj, bool update, PropertyInfo? key) where T : IRealmObject
        {
            if (key is not null)
            {
                object? keyValue = key.GetValue(obj);
                int index = _store.Objects.FindIndex(o => o.GetType() == obj.GetType() && KeysEqual(key.GetValue(o), keyValue));
                if (index >= 0)
                {
                    if (!update)
                    {
                        throw new InvalidOperationException($"Attempting to create an object of type '{typeof(T).Name}' with an existing primary key value '{keyValue}'.");
                    }
                    _store.Objects[index] = obj;
                    return obj;
                }
            }
            if (!_store.Objects.Contains(obj))
            {
                _store.Objects.Add(obj);
            }
            return obj;
        }

        public void Add<T>(IEnumerable<T> objs, bool update = false) where T : IRealmObject
        {
            foreach (T obj in objs)
            {
                Add(obj, update);
            }
        }

        public void Remove(IRealmObjectBase obj)
        {
            EnsureInTransaction();
            lock (_store.Objects)
            {
                _store.Objects.Remove(obj);
            }
        }

        public void RemoveAll<T>() where T : IRealmObject
        {
            EnsureInTransaction();
            lock (_store.Objects)
            {
                _store.Objects.RemoveAll(o => o is T);
            }
        }

        public void Dispose()
        {
        }

        T? FindByKey<T>(object? primaryKey) where T : IRealmObject
        {
            PropertyInfo key = PrimaryKeyOf(typeof(T))
                ?? throw new InvalidOperationException($"Type {typeof(T).Name} does not have a primary key.");
            return _store.Snapshot().OfType<T>().FirstOrDefault(o => KeysEqual(key.GetValue(o), primaryKey));
        }

        void EnsureInTransaction()
        {
            if (!IsInTransaction)
            {
                throw new InvalidOperationException("Cannot modify managed objects outside of a write transaction.");
            }
        }

        static PropertyInfo? PrimaryKeyOf(Type type)
        {
            return type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));
        }

        // Integer keys of any width compare by value (Find takes a long, the model may hold an int).
        static bool KeysEqual(object? stored, object? wanted)
        {
            if (stored is null || wanted is null)
            {
                return stored is null && wanted is null;
            }
            if (stored is string || wanted is string)
            {
                return Equals(stored, wanted);
            }
            return Convert.ToInt64(stored) == Convert.ToInt64(wanted);
        }

        sealed class Store
        {
            public Store(ulong schemaVersion)
            {
                SchemaVersion = schemaVersion;
            }

            public ulong SchemaVersion;
            public readonly object WriteLock = new();
            public readonly List<IRealmObjectBase> Objects = new();

            // Reads see the objects as they are when enumeration starts (queries stay live, as in Realm),
            // without waiting for a write on another thread.
            public IEnumerable<IRealmObjectBase> Snapshot()
            {
                IRealmObjectBase[] objects;
                lock (Objects)
                {
                    objects = Objects.ToArray();
                }
                foreach (IRealmObjectBase o in objects)
                {
                    yield return o;
                }
            }
        }
    }

    public class RealmConfiguration
    {
        public RealmConfiguration(string? optionalPath = null)
        {
            string name = optionalPath ?? "default.realm";
            DatabasePath = Path.IsPathRooted(name) ? name : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name);
        }

        public string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }

        public byte[]? EncryptionKey { get; set; }

        public MigrationCallbackDelegate? MigrationCallback { get; set; }

        public delegate void MigrationCallbackDelegate(Migration migration, ulong oldSchemaVersion);
    }

    // Handed to the migration callback when a database is opened with a higher schema version.
    public class Migration
    {
    }

    public interface IRealmObjectBase
    {
    }

    public interface IRealmObject : IRealmObjectBase
    {
    }

    // Base class of the stored models.
    public class RealmObject : IRealmObject
    {
    }

    // Marks the property that Find looks objects up by and that Add with update replaces on.
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }
}
