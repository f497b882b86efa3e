/// <summary>
/// An in-app product that can also restore an earlier purchase.
/// </summary>
public interface IRestorable : IIAPProduct
{
    void Restore();
}
