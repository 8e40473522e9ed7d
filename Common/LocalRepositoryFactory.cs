/*
 * Keeps typed objects in a single key/value string store. Each object is stored with
 * BinaryFormatter as base64 under "TypeName.id". The key "TypeName" holds that type's ids,
 * separated by newlines. Load and Save use that index, and LoadAll walks it. Every repository from
 * one factory shares the same store, which is in memory by default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Domain;

namespace Common
{
    /// <summary>
    /// Repositories that keep each object serialized (BinaryFormatter, base64) in one IStringRepository,
    /// under "TypeName.id", with the ids of a type listed under "TypeName". In memory unless given another IStringRepository.
    /// </summary>
    public class LocalRepositoryFactory : IRepositoryFactory
    {
        private IStringRepository _strings;

        public LocalRepositoryFactory() : this(new MemoryStringRepository())
        {
        }

        public LocalRepositoryFactory(IStringRepository strings)
        {
            _strings = strings;
        }

        public IStringRepository GetStringRepository()
        {
            return _strings;
        }

        /// <summary>
        /// A new repository is made on each call. It has no state beyond the shared string store,
        /// so separate instances see the same data.
        /// </summary>
        public virtual IRepository<T> Find<T>()
        {
            return new LocalRepository<T>(_strings);
        }
    }

    public class LocalRepository<T> : IRepository<T>
    {
        protected IStringRepository strings;
        /// <summary>
        /// The type's short name is the key prefix, so Player ids live under "Player.id" and the
        /// list under "Player".
        /// </summary>
        private string typeName = typeof(T).Name;

        public LocalRepository(IStringRepository strings)
        {
            this.strings = strings;
        }

        public T Load(string id)
        {
            if (string.IsNullOrEmpty(id)) return default(T);
            string text = strings.Load(typeName + "." + id);
            // A missing entry gives default(T) rather than an error.
            if (string.IsNullOrEmpty(text)) return default(T);

            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(text)))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// All objects of the type, or those whose id starts with the given one.
        /// </summary>
        public IList<T> LoadAll(string id = "")
        {
            IList<T> list = new List<T>();
            foreach (string key in GetIds())
            {
                // A prefix filter applies here. With ids "a1", "a2" and "b1", LoadAll("a") loads
                // a1 and a2.
                if (!string.IsNullOrEmpty(id) && !key.StartsWith(id)) continue;
                T t = Load(key);
                if (t != null) list.Add(t);
            }
            return list;
        }

        /// <summary>
        /// Saves under the given id, else the object's id; saving null removes what is under the id.
        /// </summary>
        public bool Save(T t, string id = "")
        {
            // The explicit id takes priority, and the object's own id is used only when none is
            // given. With no id at all, nothing is saved.
            if (string.IsNullOrEmpty(id)) id = DomainUtils.GetObjId(t);
            if (string.IsNullOrEmpty(id)) return false;

            IList<string> ids = GetIds();
            if (t == null)
            {
                strings.Delete(typeName + "." + id);
                ids.Remove(id);
                SetIds(ids);
                return true;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, t);
                strings.Save(typeName + "." + id, Convert.ToBase64String(stream.ToArray()));
            }
            // The index is written only when the id is new, so saving the same id twice does not
            // list it twice.
            if (!ids.Contains(id))
            {
                ids.Add(id);
                SetIds(ids);
            }
            return true;
        }

        public bool SaveAll(IList<T> list)
        {
            if (list == null) return false;
            bool ok = true;
            // Save is called before ok is checked, so every item is saved even after a failure.
            // The result is false if any save failed.
            foreach (T t in list) ok = Save(t) && ok;
            return ok;
        }

        public bool Delete(T t)
        {
            string id = DomainUtils.GetObjId(t);
            if (string.IsNullOrEmpty(id)) return false;
            // Delete passes the object's own id together with default(T), so Save takes the
            // removal path.
            return Save(default(T), id);
        }

        public void Dispose()
        {
        }

        private IList<string> GetIds()
        {
            string text = strings.Load(typeName);
            // With no index yet, the list is empty. Once the last id is removed, Join writes an
            // empty string, which reads back as empty too.
            if (string.IsNullOrEmpty(text)) return new List<string>();
            return new List<string>(text.Split('\n'));
        }

        private void SetIds(IList<string> ids)
        {
            strings.Save(typeName, string.Join("\n", ids));
        }
    }

    public class MemoryStringRepository : IStringRepository
    {
        private IDictionary<string, string> _strings = new Dictionary<string, string>();

        public string Load(string id)
        {
            string val;
            // A null or unknown id gives null, matching PlayerPrefsStringRepository.
            if (id == null || !_strings.TryGetValue(id, out val)) return null;
            return val;
        }

        public void Save(string key, string val)
        {
            if (key == null) return;
            // Saving to an existing key overwrites it, and a null key is ignored.
            _strings[key] = val;
        }

        public void Delete(string id)
        {
            if (id != null) _strings.Remove(id);
        }
    }
}
