/*
 * Hook an entity implements to set itself up after a dialog creates it and before it is added to
 * the context.
 */
namespace EFLib.MVVM.Model
{
    public interface IInitable
    {
        void Init();
    }
}
