using System;
using System.Collections.Generic;

namespace Domain
{
    /// <summary>
    /// Represents object stored in database/file system
    /// </summary>
    public interface IRepository<T> : IDisposable
    {
        T Load(string id);

        IList<T> LoadAll(string id = "");

        /// <summary>
        /// Save reports the outcome through its bool return. id is optional and defaults to an
        /// empty string.
        /// </summary>
        bool Save(T t, string id = "");
        bool SaveAll(IList<T> list);

        bool Delete(T t);
    }
}
