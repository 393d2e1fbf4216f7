using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Number texts: 1500 reads "1.5K", using one unit suffix per thousand.
/// </summary>
[CreateAssetMenu]
public class TemplateList : ScriptableObject
{
    public List<string> units = new List<string>();

    public string ParseToString(double value)
    {
        int unit = 0;
        while (Math.Abs(value) >= 1000 && unit < units.Count - 1)
        {
            value /= 1000;
            unit++;
        }
        // Values made with float factors, such as a discounted price, can fall a hair under a whole
        // number (284.99999…); rounding to float precision before flooring keeps it whole.
        if (unit == 0)
        {
            return Math.Floor((float)value).ToString(CultureInfo.InvariantCulture);
        }
        return (Math.Floor((float)(value * 10)) / 10).ToString("0.#", CultureInfo.InvariantCulture) + units[unit];
    }
}

[Serializable]
public class CatPriceData
{
    public float Rate;
    public double Price;
}

/// <summary>
/// One row per shop level, from level 1: the first price and the rate it grows by per purchase.
/// </summary>
[CreateAssetMenu]
public class CatPrice : ScriptableObject
{
    public CatPriceData[] dataArray;
}

public enum BoosterType
{
    FishingGoldEarn,
    ShopDiscount
}

[CreateAssetMenu]
public class BoosterCollection : ScriptableObject
{
    public List<TalnoNex.Booster.Booster> list = new List<TalnoNex.Booster.Booster>();
}
