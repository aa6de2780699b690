/*
 * Pool of T: Borrow hands out an instance, and Return gives an instance back.
 */
namespace GameFramework
{
    public interface IPool<T>
    {
        T Borrow();
        void Return(T instance);
    }
}
