namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// What a store product gives: a bundle of items, or a package of one currency (favor is gems).
    /// </summary>
    public enum StoreProductType
    {
        Bundle,
        FavorPackage,
        CoinPackage,
        EnergyPackage,
        FoodPackage
    }
}
