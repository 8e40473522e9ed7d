/*
 * Callback delegate that takes a single object and returns nothing.
 */
namespace Domain
{
    public delegate void ObjectDelegate(object obj);
}
