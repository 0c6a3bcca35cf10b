namespace OBTAVEL.IAP
{
    /// <summary>
    /// The game's products. Each name except Empty must equal a product name in the billing
    /// catalogue, since look-ups go by the enum name.
    /// </summary>
    public enum Products
    {
        Empty,
        SKU_ADMOB
    }
}
