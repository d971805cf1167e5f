/*
 * Declares the purchase event types; two carry a payload and two carry none.
 */
using Archery;

public class Messages
{
    public class PURCHASE_SUCCESS : EventBaseArg<PurchaseInfo>
    { }

    public class PURCHASE_FAIL : EventBaseArg<IAPItem>
    { }

    public class PURCHASE_NOT_INIT : EventBase
    { }

    public class PURCHASE_NO_PRODUCT : EventBase
    { }
}
