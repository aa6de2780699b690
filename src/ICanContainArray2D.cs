/// <summary>
/// Gets an ArrayT by index and sets one back; the interface is generic in ArrayT.
/// </summary>
public interface ICanContainArray2D<ArrayT>
{
	ArrayT GetSerializableArray2D(int aIndex);

	void SetSerializableArray2D(ArrayT aArray);
}
