/*
 * Converts selection enums into PlayerAttribute and PlayerSep1 values, one case per supported
 * member. Any value without a case throws NotSupportedException.
 */
using System;

namespace Battle.Data
{
	public class SelectMethodV2
	{
		public static PlayerAttribute Attribute(SelectAttributeType attribute)
		{
			// With no actor passed, MyAttribute resolves to Nil.
			return Attribute(attribute, null);
		}

		public static PlayerAttribute Attribute(SelectAttributeType attribute, IBDActionObj self)
		{
			switch (attribute)
			{
				case SelectAttributeType.Nil:
					return PlayerAttribute.Nil;

				case SelectAttributeType.Blue:
					return PlayerAttribute.Blue;

				case SelectAttributeType.Red:
					return PlayerAttribute.Red;

				case SelectAttributeType.Green:
					return PlayerAttribute.Green;

				case SelectAttributeType.Yellow:
					return PlayerAttribute.Yellow;

				case SelectAttributeType.Random:
					// Draws from the shared battle random source, so this pick advances the same
					// sequence as other battle rolls. The result is cast straight to the enum's
					// underlying value.
					return (PlayerAttribute)BattleDataV2.Instance.Random.GetInt(1, 5);

				case SelectAttributeType.MyAttribute:
					// A null actor falls back to Nil rather than failing.
					if (self == null)
					{
						return PlayerAttribute.Nil;
					}

					return self.Attribute;
			}

			// Reached by any attribute selection not handled above.
			throw new NotSupportedException("未知的選擇屬性 : " + attribute);
		}

		public static PlayerSep1 Sep(SelectSepType sep)
		{
			switch (sep)
			{
				case SelectSepType.Fighter:
					return PlayerSep1.Fighter;

				case SelectSepType.Guard:
					return PlayerSep1.Guard;

				case SelectSepType.Archer:
					return PlayerSep1.Archer;

				case SelectSepType.Master:
					return PlayerSep1.Master;

				case SelectSepType.Pastor:
					return PlayerSep1.Pastor;
			}

			// Reached by any class selection not handled above, including values added to
			// SelectSepType later.
			throw new NotSupportedException("未知的選擇職業 : " + sep);
		}
	}
}
