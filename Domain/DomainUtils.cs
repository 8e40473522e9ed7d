/*
 * GetObjId returns an object's identifier as a string by trying, in turn, two id interfaces (only
 * for the default name "Id"), then a public instance property, then a public field with that name.
 * It returns null for a null object, an empty name, or when none of these yields a non-null value.
 */
using System;
using System.Reflection;

namespace Domain
{
    public class DomainUtils
    {
        public static string GetObjId(object obj, string IdName = "Id")
        {
            if (obj == null || string.IsNullOrEmpty(IdName))
                return null;

            // The interface checks skip reflection for the common case; IStringId is tried first,
            // so an object that implements both interfaces reports its string Id.
            if (IdName == "Id")
            {
                IStringId strid = obj as IStringId;
                if (strid != null)
                    return strid.Id;

                IIndexedGameItem item = obj as IIndexedGameItem;
                if (item != null)
                    return item.Id.ToString();
            }
            
            Type type = obj.GetType();
            PropertyInfo p = type.GetProperty(IdName);
            if (p != null && p.CanRead)
            {
                object val = p.GetValue(obj, null);
                // A property that returns null falls through to the field lookup instead of ending
                // the search.
                if (val != null)
                    return val.ToString();
            }

            FieldInfo field = type.GetField(IdName);
            if (field != null)
            {
                object val = field.GetValue(obj);
                if (val != null)
                    return val.ToString();
            }
            return null;
        }
    }
}
