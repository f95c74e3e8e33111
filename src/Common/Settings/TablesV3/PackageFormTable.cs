namespace Common.Settings.TablesV3 {
	/// <summary>
	/// 禮包超值分頁
	/// </summary>
	public partial class PackageFormTable : Engine.TableV3.TableBase<PackageFormTable.Row> {
		/// <summary>
		/// Each GiftN column is a list of (resource type, item ID, quantity, rate code) entries, as
		/// its doc comment gives.
		/// </summary>
		public class Row : Engine.TableV3.TableRowBase {
			/// <summary>
			/// ID
			/// </summary>
			[JsonName(0)]
			public override int Id { get; set; }
			
			/// <summary>
			/// 名稱
			/// </summary>
			[JsonName(1)]
			public int NameId { get; set; }

			/// 名稱
			[JsonIgnore]
			public string Name { get { return PBSettingsV3.PackageForm.StringPackageForm[NameId] != null ? PBSettingsV3.PackageForm.StringPackageForm[NameId].Msg : null; } }

			/// <summary>
			/// 禮包1<(資源類型,物品ID,數量,機率代號)/>
			/// </summary>
			[JsonName(2)]
			public Json Gift1 { get; set; }
			
			/// <summary>
			/// 禮包2<(資源類型,物品ID,數量,機率代號)/>
			/// </summary>
			[JsonName(3)]
			public Json Gift2 { get; set; }
			
			/// <summary>
			/// 禮包3<(資源類型,物品ID,數量,機率代號)/>
			/// </summary>
			[JsonName(4)]
			public Json Gift3 { get; set; }
			
			/// <summary>
			/// 禮包4<(資源類型,物品ID,數量,機率代號)/>
			/// </summary>
			[JsonName(5)]
			public Json Gift4 { get; set; }
			
			/// <summary>
			/// 禮包5<(資源類型,物品ID,數量,機率代號)/>
			/// </summary>
			[JsonName(6)]
			public Json Gift5 { get; set; }
			
			/// <summary>
			/// 禮包6<(資源類型,物品ID,數量,機率代號)/>
			/// </summary>
			[JsonName(7)]
			public Json Gift6 { get; set; }

			/// <summary>
			///	取得(禮包1)、(禮包2)、(禮包3)
			/// </summary>
			public Json GetRes(int index) {
				// The index is 1-based and becomes part of the column name, so GetRes(2) reads
				// "Gift2". Only 1 to 6 match a declared column.
				var temp = this["Gift" + index];
				// An empty column gives null here rather than a cast of null.
				if (temp == null) {
					return null;
				}
				return (Json)temp;
			}
		}

		private StringPackageFormTable _stringPackageForm = null;
		/// <summary>
		/// 字串
		/// </summary>
		public StringPackageFormTable StringPackageForm {
			get {
				// The string table is cached after the first non-null lookup; a null result is
				// fetched again on the next access.
				return _stringPackageForm ?? (_stringPackageForm = (StringPackageFormTable)Engine.TableV3.TableManager.GetTable("#package_form#string_package_form"));
			}
		}
	}

	/// <summary>
	/// 字串
	/// </summary>
	public partial class PackageFormTable {
		public partial class StringPackageFormTable : Engine.TableV3.TableBase<StringPackageFormTable.Row> {
			public class Row : Engine.TableV3.TableRowBase {
				/// <summary>
				/// ID
				/// </summary>
				[JsonName(0)]
				public override int Id { get; set; }
				
				/// <summary>
				/// Text
				/// </summary>
				[JsonName(1)]
				public string Msg { get; set; }
			}
		}

	}
}
