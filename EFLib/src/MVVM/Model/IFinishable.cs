/*
 * Hook an entity implements to get a last step before its dialog saves it.
 */
namespace EFLib.MVVM.Model
{
    public interface IFinishable
    {
        void Finish();
    }
}
