/*
 * Defines a puzzle-shape table and a nested parameter table. Each shape row holds a cell array and
 * a colour offset. Each parameter row turns a caller-supplied random value into a colour count and
 * an empty-cell count by walking cumulative rates. The parameter table is fetched from
 * TableManager on first access and cached.
 */
namespace Common.Settings.TablesV3 {
	/// <summary>
	/// 拚圖產生設定表
	/// </summary>
	public partial class ShapeTable : Engine.TableV3.TableBase<ShapeTable.Row> {
		public class Row : Engine.TableV3.TableRowBase {
			/// <summary>
			/// ID
			/// </summary>
			[JsonName(0)]
			public override int Id { get; set; }

			/// <summary>
			/// 拚圖資料
			/// </summary>
			[JsonName(1)]
			public Json Data { get; set; }

			/// <summary>
			/// 顏色編號的位移
			/// </summary>
			[JsonName(2)]
			public int Offset { get; set; }

			/// <summary>
			/// 取得網格數量
			/// </summary>
			public int GetGrid() {
				// Counts only cells with a value above zero, and null Data gives 0; for example,
				// Data [1,0,2,-1] gives 2.
				var grid = 0;
				if (this.Data != null) {
					for (int i = 0, n = this.Data.Count; i < n; i++) {
						if ((int)this.Data[i] > 0) {
							grid++;
						}
					}
				}
				return grid;
			}
		}

		private ShapeParamTable _shapeParam = null;
		/// <summary>
		/// 拚圖參數表
		/// </summary>
		public ShapeParamTable ShapeParam {
			get {
				// The cast throws if the registered table under this key is of another type.
				return _shapeParam ?? (_shapeParam = (ShapeParamTable)Engine.TableV3.TableManager.GetTable("#shape#shape_param"));
			}
		}
	}

	/// <summary>
	/// 拚圖參數表
	/// </summary>
	public partial class ShapeTable {
		public partial class ShapeParamTable : Engine.TableV3.TableBase<ShapeParamTable.Row> {
			public class Row : Engine.TableV3.TableRowBase {
				/// <summary>
				/// ID
				/// </summary>
				[JsonName(0)]
				public override int Id { get; set; }

				/// <summary>
				/// 產出率
				/// </summary>
				[JsonName(1)]
				public int Prob { get; set; }

				/// <summary>
				/// 分別拚圖顏色數產出率(1為600000)
				/// </summary>
				[JsonName(2)]
				public int ColorRate1 { get; set; }
				[JsonName(3)]
				public int ColorRate2 { get; set; }
				[JsonName(4)]
				public int ColorRate3 { get; set; }

				/// <summary>
				/// 分別拚圖空格數出現率(1為200000)
				/// </summary>
				[JsonName(5)]
				public int EmptyRate0 { get; set; }
				[JsonName(6)]
				public int EmptyRate1 { get; set; }
				[JsonName(7)]
				public int EmptyRate2 { get; set; }
				[JsonName(8)]
				public int EmptyRate3 { get; set; }
				[JsonName(9)]
				public int EmptyRate4 { get; set; }

				/// <summary>
				/// Adds each colour rate to a running total and returns the first count whose total
				/// exceeds random. With rates 600000, 300000 and 100000, a random of 650000 passes
				/// 600000 and stops at 900000, returning 2. A random at or above the sum falls
				/// through to 1.
				/// </summary>
				public int GetColorNum(int random) {
					var rate = 0;
					for (int i = 1; i <= 3; i++) {
						var j = i;
						switch (j) {
							case 1:	rate += ColorRate1; break;
							case 2:	rate += ColorRate2; break;
							case 3:	rate += ColorRate3; break;
							default: throw new System.NotSupportedException("取得錯誤拼圖顏色產出率: " + i);
						}
						if (random < rate) {
							return i;
						}
					}
					return 1;
				}

				/// <summary>
				/// Works the same way over counts 0 to 4. With each rate at 200000, a random of
				/// 450000 reaches 600000 at count 2 and returns 2. A random at or above the sum
				/// returns 0.
				/// </summary>
				public int GetEmptyNum(int random) {
					var rate = 0;
					for (int i = 0; i <= 4; i++) {
						var j = i;
						switch (j) {
							case 0:	rate += EmptyRate0; break;
							case 1:	rate += EmptyRate1; break;
							case 2:	rate += EmptyRate2; break;
							case 3:	rate += EmptyRate3; break;
							case 4:	rate += EmptyRate4; break;
							default: throw new System.NotSupportedException("取得錯誤拼圖空格出現率: " + i);
						}
						if (random < rate) {
							return i;
						}
					}
					return 0;
				}
			}
		}
	}
}
