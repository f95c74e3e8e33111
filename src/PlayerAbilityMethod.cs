/*
 * Maps the PlayerAbility values Hp, Atk and Def to the PlayerAbilityRate of the same name, and
 * throws NotSupportedException on any other value.
 */
using System;

public class PlayerAbilityMethod {

  public static PlayerAbilityRate To(PlayerAbility ability) {
    switch (ability) {
      case PlayerAbility.Hp: return PlayerAbilityRate.Hp;
      case PlayerAbility.Atk: return PlayerAbilityRate.Atk;
      case PlayerAbility.Def: return PlayerAbilityRate.Def;
      default: throw new NotSupportedException("未知的基礎能力 : " + ability);
    }
  }
}
