// Replacement for the Firebase Realtime Database (Firebase, Firebase.Database, Firebase.Unity.Editor,
// Firebase.Extensions): not Firebase, a small working in-memory tree with only the members the game's
// scripts and the example call. Every URL names the same one tree. Queries order children as Firebase
// does, reads return snapshots, writes raise ValueChanged on the listeners above and below them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        // the continuation runs on the engine's main loop, where the scripts may call the engine
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(continuation, UnityEngine.Engine.main_thread);
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        // the game's placeholder URLs all stand for its one database: the one tree here
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url) { }
    }
}

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        internal readonly Dictionary<string, object> root = new Dictionary<string, object>();
        internal readonly List<(Query query, EventHandler<ValueChangedEventArgs> handler)> listeners = new List<(Query, EventHandler<ValueChangedEventArgs>)>();
        public DatabaseReference RootReference => new DatabaseReference(new string[0]);
    }

    public sealed class DatabaseError { }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        public DataSnapshot Snapshot { get; internal set; }
        /// <summary>
        /// Always null in this stub, so a listener never sees a failed read; Firebase fills it when
        /// a read is refused or cancelled.
        /// </summary>
        public DatabaseError DatabaseError => null;
    }

    public class Query
    {
        internal readonly string[] path;
        internal readonly string order_by;
        static FirebaseDatabase db => FirebaseDatabase.DefaultInstance;

        internal Query(string[] path, string order_by) { this.path = path; this.order_by = order_by; }

        public Query OrderByChild(string path) { return new Query(this.path, path); }

        /// <summary>
        /// Returns a task that has already finished, holding the tree as it is at the call;
        /// Firebase fetches over the network and completes later, so here a continuation can be
        /// scheduled before any other write happens.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync() { return Task.FromResult(Snapshot()); }

        // raised with the current value on subscribing, and again after every write above or beneath
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                db.listeners.Add((this, value));
                Raise(this, value);
            }
            remove { db.listeners.RemoveAll(l => l.handler == value); }
        }

        internal DataSnapshot Snapshot()
        {
            object node = db.root;
            foreach (string key in path)
                node = node is Dictionary<string, object> d && d.TryGetValue(key, out object v) ? v : null;
            return new DataSnapshot(path.Length > 0 ? path[path.Length - 1] : null, Copy(node), order_by);
        }

        static object Copy(object node)
        {
            return node is Dictionary<string, object> d ? d.ToDictionary(e => e.Key, e => Copy(e.Value)) : node;
        }

        // a handler's exception is logged, not thrown at the writer
        internal static void Raise(Query query, EventHandler<ValueChangedEventArgs> handler)
        {
            try { handler(query, new ValueChangedEventArgs { Snapshot = query.Snapshot() }); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        internal static void Changed(string[] written)
        {
            foreach (var l in db.listeners.ToArray())
            {
                int n = Math.Min(written.Length, l.query.path.Length);
                if (written.Take(n).SequenceEqual(l.query.path.Take(n))) Raise(l.query, l.handler);
            }
        }
    }

    public sealed class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path, null) { }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(path.Concat(pathString.Split('/')).ToArray());
        }

        // null removes; whole numbers are kept as long, as they read back from Firebase
        public Task SetValueAsync(object value)
        {
            Dictionary<string, object> node = FirebaseDatabase.DefaultInstance.root;
            List<Dictionary<string, object>> trail = new List<Dictionary<string, object>> { node };
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(node.TryGetValue(path[i], out object next) && next is Dictionary<string, object> d))
                {
                    if (value == null) return Task.CompletedTask;
                    node[path[i]] = d = new Dictionary<string, object>();
                }
                node = d;
                trail.Add(node);
            }
            if (path.Length == 0)
            {
                node.Clear();
                if (Normal(value) is Dictionary<string, object> all) foreach (var e in all) node[e.Key] = e.Value;
            }
            else if (Normal(value) is object v) node[path[path.Length - 1]] = v;
            else
            {
                node.Remove(path[path.Length - 1]);
                for (int i = trail.Count - 1; i > 0 && trail[i].Count == 0; i--) trail[i - 1].Remove(path[i - 1]);
            }
            Changed(path);
            return Task.CompletedTask;
        }

        static object Normal(object value)
        {
            switch (value)
            {
                case int i: return (long)i;
                case float f: return Normal((double)f);
                case double d: return d == Math.Floor(d) && Math.Abs(d) < 9e15 ? (object)(long)d : d;
                case IDictionary<string, object> map:
                    Dictionary<string, object> node = new Dictionary<string, object>();
                    foreach (var e in map)
                        if (Normal(e.Value) is object v) node[e.Key] = v;
                    return node.Count > 0 ? node : null;
                default: return value;
            }
        }
    }

    public sealed class DataSnapshot
    {
        readonly string order_by;
        readonly string key;
        public object Value { get; }

        internal DataSnapshot(string key, object value, string order_by)
        {
            this.key = key;
            Value = value;
            this.order_by = order_by;
        }

        /// <summary>
        /// The path is looked up as one literal key in this stub, so "a/b" gives a null value;
        /// Firebase's DataSnapshot.Child follows a slash-separated path down through nested
        /// children.
        /// </summary>
        public DataSnapshot Child(string path)
        {
            object v = Value is Dictionary<string, object> d && d.TryGetValue(path, out object c) ? c : null;
            return new DataSnapshot(path, v, null);
        }

        // in the query's order: missing values first, then numbers ascending, then strings; ties by key
        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                if (!(Value is Dictionary<string, object> d)) return Enumerable.Empty<DataSnapshot>();
                // With no OrderByChild, or on ties, keys are compared as plain ordinal strings, so
                // "10" comes before "9". Firebase instead puts keys that parse as 32-bit integers
                // first, in numeric order, so there "9" comes before "10".
                return d.Select(e => new DataSnapshot(e.Key, e.Value, null))
                        .OrderBy(c => Rank(By(c)))
                        .ThenBy(c => Number(By(c)))
                        .ThenBy(c => By(c) as string, StringComparer.Ordinal)
                        .ThenBy(c => c.key, StringComparer.Ordinal)
                        .ToList();
            }
        }

        object By(DataSnapshot child) { return order_by == null ? null : child.Child(order_by).Value; }

        static int Rank(object v)
        {
            if (v == null) return 0;
            if (v is bool b) return b ? 2 : 1;
            if (v is long || v is double) return 3;
            if (v is string) return 4;
            return 5;
        }

        static double Number(object v) { return v is long l ? l : v is double d ? d : 0; }
    }
}
