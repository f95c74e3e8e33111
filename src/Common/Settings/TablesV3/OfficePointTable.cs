/*
 * Defines a settings table whose rows carry an integer name key, with the display text held in a
 * nested string table keyed by the same ID. The string table is fetched from
 * Engine.TableV3.TableManager by its key on first access and kept in a field. Row.Name reads it
 * through PBSettingsV3.OfficePoint rather than through its own table instance.
 */
namespace Common.Settings.TablesV3 {
	/// <summary>
	/// 官方小幫手
	/// </summary>
	public partial class OfficePointTable : Engine.TableV3.TableBase<OfficePointTable.Row> {
		/// <summary>
		/// Name returns null when the string table's indexer yields null for NameId.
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

			/// <summary>
			/// 名稱
			/// </summary>
			[JsonIgnore]
			public string Name { get { return PBSettingsV3.OfficePoint.StringOfficePoint[NameId] != null ? PBSettingsV3.OfficePoint.StringOfficePoint[NameId].Msg : null; } }
		}

		private StringOfficePointTable _stringOfficePoint = null;
		/// <summary>
		/// 字串
		/// </summary>
		public StringOfficePointTable StringOfficePoint {
			get {
				// If GetTable returns null the field stays null, so the lookup runs again on the
				// next access.
				return _stringOfficePoint ?? (_stringOfficePoint = (StringOfficePointTable)Engine.TableV3.TableManager.GetTable("#office_point#string_office_point"));
			}
		}
	}

	/// <summary>
	/// 字串
	/// </summary>
	public partial class OfficePointTable {
		public partial class StringOfficePointTable : Engine.TableV3.TableBase<StringOfficePointTable.Row> {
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
