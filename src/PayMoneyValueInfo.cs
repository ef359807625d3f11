/*
 * Describes a purchasable money package. Sorting uses MoneyValue, while equality and hashing use
 * ID, so two packages with equal values compare as 0 yet stay unequal.
 */
using System;

public class PayMoneyValueInfo : IComparable<PayMoneyValueInfo>
{
    public int ID;
    public string ProductID;
    public string ProductName;
    public int Wallet;
    public int MoneyValue;

    /// <summary>
    /// Ascending by MoneyValue: 6 sorts before 30.
    /// </summary>
    public int CompareTo(PayMoneyValueInfo other)
    {
        if (MoneyValue > other.MoneyValue)
        {
            return 1;
        }
        if (MoneyValue == other.MoneyValue)
        {
            return 0;
        }
        return -1;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is PayMoneyValueInfo))
        {
            return false;
        }
        PayMoneyValueInfo info = obj as PayMoneyValueInfo;
        return info.ID == ID;
    }

    public override int GetHashCode()
    {
        return ID.GetHashCode();
    }

    public override string ToString()
    {
        return ID.ToString() + "|" + MoneyValue;
    }
}
