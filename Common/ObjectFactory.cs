using System;
using System.Collections.Generic;
using Domain;

namespace Common
{
    /// <summary>
    /// Holds one instance per type it was injected under.
    /// </summary>
    public class ObjectFactory : IObjectFactory
    {
        private IDictionary<Type, object> _objects = new Dictionary<Type, object>();
        /// <summary>
        /// Types in injection order. Re-injecting a type replaces the instance but keeps its place.
        /// </summary>
        private IList<Type> _keys = new List<Type>();

        public ObjectFactory()
        {
        }

        public T GetInstance<T>()
        {
            object obj;
            // A type never injected gives default(T).
            if (!_objects.TryGetValue(typeof(T), out obj)) return default(T);
            return (T)obj;
        }

        /// <summary>
        /// The instance injected under the type of that (short) name.
        /// </summary>
        public object GetInstanceByName(string txt)
        {
            if (string.IsNullOrEmpty(txt)) return null;
            // The first injected type with that short name wins, whatever its namespace.
            foreach (Type key in _keys)
            {
                if (key.Name == txt) return _objects[key];
            }
            return null;
        }

        public void Inject<T>(T t)
        {
            if (!_objects.ContainsKey(typeof(T))) _keys.Add(typeof(T));
            _objects[typeof(T)] = t;
        }

        public IList<Type> GetKeys()
        {
            // A copy, so callers can't alter the factory's keys.
            return new List<Type>(_keys);
        }
    }
}
