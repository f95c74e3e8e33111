/*
 * Maps a cell's order within a square shape to its order after rotation. Only R0 and R90 are
 * handled, and R0 returns the order unchanged without checking its range. Any other rotation, or
 * an unlisted order under R90, throws.
 */
using System;

namespace Battle.Data
{
	public class ShapeMethod
	{
		/// <summary>
		/// Assumes a 3x3 grid. Read as row-major, the top row 0,1,2 moves to 6,3,0 and the centre 4
		/// stays in place. For example, order 1 becomes 3 and order 8 becomes 2.
		/// </summary>
		public static int GetOrderAfterRotation(ShapeRotationType rotationType, int order)
		{
			switch (rotationType)
			{
				case ShapeRotationType.R0:
					return order;

				case ShapeRotationType.R90:
					switch (order)
					{
						case 0:
							return 6;

						case 1:
							return 3;

						case 2:
							return 0;

						case 3:
							return 7;

						case 4:
							return 4;

						case 5:
							return 1;

						case 6:
							return 8;

						case 7:
							return 5;

						case 8:
							return 2;
					}
					// Orders outside 0 to 8 leave the inner switch and fall through to the throw.
					break;
			}

			throw new NotSupportedException(string.Format("找不到旋轉後的對應位置! 旋轉<{0}>, 順序<{1}>", rotationType, order));
		}

		/// <summary>
		/// The R90 table depends on grid size. THREE_THREE reuses the 3x3 mapping, and ONE_ONE's
		/// single cell maps to itself. TWO_TWO maps 0,1,2,3 to 2,0,3,1, a quarter turn of a 2x2
		/// grid.
		/// </summary>
		public static int GetOrderAfterRotation(ShapeArrayType arrayType, ShapeRotationType rotationType, int order)
		{
			switch (rotationType)
			{
				case ShapeRotationType.R0:
					return order;

				case ShapeRotationType.R90:
					switch (arrayType)
					{
						case ShapeArrayType.ONE_ONE:
							return order;

						case ShapeArrayType.TWO_TWO:
							switch (order)
							{
								case 0:
									return 2;

								case 1:
									return 0;

								case 2:
									return 3;

								case 3:
									return 1;
							}
							break;

						case ShapeArrayType.THREE_THREE:
							switch (order)
							{
								case 0:
									return 6;

								case 1:
									return 3;

								case 2:
									return 0;

								case 3:
									return 7;

								case 4:
									return 4;

								case 5:
									return 1;

								case 6:
									return 8;

								case 7:
									return 5;

								case 8:
									return 2;
							}
							break;
					}
					break;
			}

			// Reached for rotations other than R0 and R90, array types with no case under R90, or
			// orders outside the matching table.
			throw new NotSupportedException(string.Format("找不到旋轉後的對應位置! 陣列<{0}>, 旋轉<{1}>, 順序<{2}>", arrayType, rotationType, order));
		}
	}
}
