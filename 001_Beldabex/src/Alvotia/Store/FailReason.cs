namespace Alvotia.Store
{
    public enum FailReason
    {
        STORE_NOT_INITIALIZED,
        UNKNOWN,
        PURCHASING_UNAVAILABLE,
        EXISTING_PURCHASE_PENDING,
        PRODUCT_UNAVAILABLE,
        SIGNATURE_INVALID,
        USER_CANCELLED,
        PAYMENT_DECLINED,
        SERVER_ERROR,
        INVALID_RESPONSE
    }
}
