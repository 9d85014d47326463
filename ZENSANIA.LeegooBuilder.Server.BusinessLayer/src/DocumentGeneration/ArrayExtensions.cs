namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Index access on arrays that does not throw: a missing array or an index outside it gives false.
/// </summary>
public static class ArrayExtensions
{
    public static bool TryGetElement<T>(T[] array, int index, out T element)
    {
        if (array != null && index >= 0 && index < array.Length)
        {
            element = array[index];
            return true;
        }
        element = default;
        return false;
    }

    public static bool TryGetElementOrDefault<T>(T[] array, int index, T defaultValue, out T element)
    {
        if (TryGetElement(array, index, out element))
            return true;
        element = defaultValue;
        return false;
    }
}
