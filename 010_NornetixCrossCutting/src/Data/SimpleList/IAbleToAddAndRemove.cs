namespace Nornetix.CrossCutting.Data.SimpleList
{
    /// <summary>
    /// Contract for adding and removing items.
    /// </summary>
    public interface IAbleToAddAndRemove<T> : IAbleToAdd<T>, IAbleToRemove<T>
    {
    }
}
