/// <summary>
/// An in-app product with its store ID and a call to purchase it.
/// </summary>
public interface IIAPProduct
{
    string ProductID { get; }
    void Purchase();
}
