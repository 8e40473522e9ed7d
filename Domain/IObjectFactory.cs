/*
 * Type-keyed object registry: fetch by type or name, inject, list keys.
 */
using System;
using System.Collections.Generic;

namespace Domain
{
    public interface IObjectFactory
    {
        T GetInstance<T>();
        object GetInstanceByName(string txt);
        void Inject<T>(T t);
        IList<Type> GetKeys();
    }
}
