/*
 * Something that can be drawn in grey scale and put back to normal.
 */
namespace Model
{
    public interface GreyScaleAble
    {
        void AddGreyScale();

        void RemoveGreyScale();
    }
}
