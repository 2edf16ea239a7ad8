/*
 * Pairs a currency code with an integer amount that callers reset, set, or move up or down by a
 * step that defaults to one. No bounds are enforced, so the amount can go negative.
 */
using System;

[Serializable]
public class Currency
{
    #region Fields

    public CurrencyCode code;

    public int value;

    #endregion // Fields

    #region Builts

    public Currency(CurrencyCode code, int value = 0)
    {
        this.code = code;

        this.value = value;
    }

    #endregion // Builts

    #region Methods

    #region Non Static

    public void Reset()
    {
        value = 0;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

    public void IncreaseValue(int value = 1)
    {
        this.value += value;
    }

    public void DecreaseValue(int value = 1)
    {
        this.value -= value;
    }

    #endregion // Non Static

    #endregion // Methods
}
