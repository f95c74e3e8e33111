/*
 * Holds four percentage weights, one per PlayerAttribute (Blue, Red, Green, Yellow), that are
 * meant to add up to 100. AddAttribute changes one weight, clamped to 0..100, and takes the same
 * amount from the other three in proportion to their current shares. Adjust then puts the rounding
 * remainder on a fixed partner, so the total after AddAttribute is exactly 100. Average builds a
 * new instance from the rounded mean of each weight and gives any leftover to the largest one.
 */
using Common.Players;
using System;
using System.Collections.Generic;
using System.Linq;

public class AttributeStruct {

  /// <summary>
  /// The constructor adds all four keys, so every instance holds each attribute and the zero
  /// fallback in GetRate is not reached through shown calls.
  /// </summary>
  private IDictionary<PlayerAttribute, int> _attributeRates = new Dictionary<PlayerAttribute, int>();

  public AttributeStruct(int blueRate, int redRate, int greenRate, int yellowRate) {
    // A total other than 100 is only logged, and the four values are still stored as given.
    if (blueRate + redRate + greenRate + yellowRate != 100) {
      DebugEx.LogError(string.Format("屬性基礎值相加不等於100%: {0}, {1}, {2}, {3}", blueRate, redRate, greenRate, yellowRate));
    }

    _attributeRates.Add(PlayerAttribute.Blue, blueRate);
    _attributeRates.Add(PlayerAttribute.Red, redRate);
    _attributeRates.Add(PlayerAttribute.Green, greenRate);
    _attributeRates.Add(PlayerAttribute.Yellow, yellowRate);
  }

  public int BlueRate {
    get { return GetRate(PlayerAttribute.Blue); }
  }

  public int RedRate {
    get { return GetRate(PlayerAttribute.Red); }
  }

  public int GreenRate {
    get { return GetRate(PlayerAttribute.Green); }
  }

  public int YellowRate {
    get { return GetRate(PlayerAttribute.Yellow); }
  }

  public int TotalRate {
    get { return BlueRate + RedRate + GreenRate + YellowRate; }
  }

  /// <summary>
  /// 取得屬性比重
  /// </summary>
  public int GetRate(PlayerAttribute attribute) {
    if (_attributeRates.ContainsKey(attribute)) {
      return _attributeRates[attribute];
    }
    return 0;
  }

  public PlayerAttribute GetMaxRateAttribute() {
    int max = 0;
    PlayerAttribute attribute = PlayerAttribute.Blue;
    // The strict comparison keeps the first attribute reached on a tie, and Blue is returned when
    // every weight is 0.
    foreach (KeyValuePair<PlayerAttribute, int> pair in _attributeRates) {
      if (pair.Value > max) {
        max = pair.Value;
        attribute = pair.Key;
      }
    }
    return attribute;
  }

  /// <summary>
  /// 增加屬性比重，並進行平衡(其他屬性比率同時減少)
  /// </summary>
  public void AddAttribute(PlayerAttribute attribute, int value) {
    // Clamps the change so the weight stays within 0..100: a weight of 90 with +20 gets only +10,
    // and a weight of 5 with -8 gets only -5.
    value = AddValue(value, _attributeRates[attribute]);
    _attributeRates[attribute] += value;

    int denominator;
    switch (attribute) {
      case PlayerAttribute.Blue:
        // The denominator is the other three weights before any of them change, and each Balance
        // call reads its own weight before that weight is reassigned.
        denominator = RedRate + GreenRate + YellowRate;
        _attributeRates[PlayerAttribute.Red] = Balance(value, RedRate, denominator);
        _attributeRates[PlayerAttribute.Green] = Balance(value, GreenRate, denominator);
        _attributeRates[PlayerAttribute.Yellow] = Balance(value, YellowRate, denominator);
        break;
      case PlayerAttribute.Red:
        denominator = BlueRate + GreenRate + YellowRate;
        _attributeRates[PlayerAttribute.Blue] = Balance(value, BlueRate, denominator);
        _attributeRates[PlayerAttribute.Green] = Balance(value, GreenRate, denominator);
        _attributeRates[PlayerAttribute.Yellow] = Balance(value, YellowRate, denominator);
        break;
      case PlayerAttribute.Green:
        denominator = BlueRate + RedRate + YellowRate;
        _attributeRates[PlayerAttribute.Blue] = Balance(value, BlueRate, denominator);
        _attributeRates[PlayerAttribute.Red] = Balance(value, RedRate, denominator);
        _attributeRates[PlayerAttribute.Yellow] = Balance(value, YellowRate, denominator);
        break;
      case PlayerAttribute.Yellow:
        denominator = BlueRate + RedRate + GreenRate;
        _attributeRates[PlayerAttribute.Blue] = Balance(value, BlueRate, denominator);
        _attributeRates[PlayerAttribute.Red] = Balance(value, RedRate, denominator);
        _attributeRates[PlayerAttribute.Green] = Balance(value, GreenRate, denominator);
        break;
    }

    // Balance rounds each share separately, so the four weights may no longer add up to 100 until
    // Adjust runs.
    Adjust(attribute);
  }

  /// <summary>
  /// 取得增減後的數值
  /// </summary>
  /// <param name="value">+/-</param>
  /// <param name="rate">基礎值</param>
  private int AddValue(int value, int rate) {
    if (value + rate > 100) {
      value = 100 - rate;
    }
    else if (value + rate < 0) {
      value = -rate;
    }
    return value;
  }

  /// <summary>
  /// 扣除屬性平衡
  /// </summary>
  private int Balance(int value, int rate, int denominator) {
    // A zero denominator means all three other weights are 0, and they stay 0.
    if (denominator == 0) {
      return rate;
    }
    // Takes a share of the change in proportion to this weight. Example: Blue 40 plus 6, with Red
    // 30, Green 20 and Yellow 10 (denominator 60), gives Red 27, Green 18 and Yellow 9, for a
    // total of 100.
    return (rate - value * ((float)rate / (float)denominator)).ExRound();
  }

  private void Adjust(PlayerAttribute attribute) {
    // Puts the gap to 100 on a fixed partner: Blue on Green, Red on Yellow, Green on Blue, Yellow
    // on Red. A total of 99 adds 1 to the partner.
    int rate = TotalRate;
    if (rate == 100) {
      return;
    }

    switch (attribute) {
      case PlayerAttribute.Blue: _attributeRates[PlayerAttribute.Green] = _attributeRates[PlayerAttribute.Green] + (100 - rate); break;
      case PlayerAttribute.Red: _attributeRates[PlayerAttribute.Yellow] = _attributeRates[PlayerAttribute.Yellow] + (100 - rate); break;
      case PlayerAttribute.Green: _attributeRates[PlayerAttribute.Blue] = _attributeRates[PlayerAttribute.Blue] + (100 - rate); break;
      case PlayerAttribute.Yellow: _attributeRates[PlayerAttribute.Red] = _attributeRates[PlayerAttribute.Red] + (100 - rate); break;
    }
  }

  /// <summary>
  /// 平均多個比例
  /// </summary>
  public static AttributeStruct Average(params AttributeStruct[] structs) {
    // The slots are in Blue, Red, Green, Yellow order, which matches the constructor arguments at
    // the end.
    int[] recordRates = new int[4];
    for (int i = 0; i < structs.Length; i++) {
      AttributeStruct tempStruct = structs[i];
      recordRates[0] += tempStruct.BlueRate;
      recordRates[1] += tempStruct.RedRate;
      recordRates[2] += tempStruct.GreenRate;
      recordRates[3] += tempStruct.YellowRate;
    }

    for (int i = 0; i < recordRates.Length; i++) {
      recordRates[i] = ((float)recordRates[i] / structs.Length).ExRound();
    }

    int total = 0;
    for (int i = 0; i < recordRates.Length; i++) {
      total += recordRates[i];
    }
    // When the rounded means add up to 99 or 101, the largest slot gets +1 or -1. IndexOf picks
    // the first slot among equal maxima.
    if (total != 100) {
      int max = recordRates.Max();
      int index = System.Array.IndexOf(recordRates, max);
      recordRates[index] += (100 - total);
    }

    return new AttributeStruct(recordRates[0], recordRates[1], recordRates[2], recordRates[3]);
  }

  public string ToString() {
    // Lists the weights in Blue, Red, Green, Yellow order.
    return string.Format("水:{0} 火:{1} 木:{2} 地:{3}", BlueRate, RedRate, GreenRate, YellowRate);
  }
}
