/*
 * Names the store in use, with UnknownStore as the default zero value.
 */
namespace Alsanor.InAppPurchase
{
    public enum StoreId
    {
        UnknownStore,
        AppleStore,
        GooglePlayStore
    }
}
