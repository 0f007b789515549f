/// <summary>
/// A store purchase kept until it is granted. PurchasePrice is the local price in hundredths.
/// </summary>
public class mStoreRecipt
{
    #region Constructors
    /// <summary>
    /// Every string starts empty rather than null, so a receipt read before it is filled gives ""
    /// for each text field. PurchasePrice starts at 0.
    /// </summary>
    public mStoreRecipt()
    {
        _receipt = string.Empty;
        _signature = string.Empty;
        _currencyCode = string.Empty;
        _productID = string.Empty;
    }
    #endregion

    #region Member Variables
    private string _receipt;
    private string _signature;
    private string _currencyCode;
    /// <summary>
    /// In hundredths of the local currency, so a price of 4.99 is stored as 499. As a uint it
    /// cannot be negative.
    /// </summary>
    private uint _purchasePrice;
    private string _productID;
    #endregion

    #region Get n Set
    public string Receipt
    {
        get { return _receipt; }
        set { _receipt = value; }
    }

    public string Signature
    {
        get { return _signature; }
        set { _signature = value; }
    }

    public string CurrencyCode
    {
        get { return _currencyCode; }
        set { _currencyCode = value; }
    }

    public uint PurchasePrice
    {
        get { return _purchasePrice; }
        set { _purchasePrice = value; }
    }

    public string ProductID
    {
        get { return _productID; }
        set { _productID = value; }
    }
    #endregion
}
