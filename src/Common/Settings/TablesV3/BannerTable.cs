/*
 * Declares the banner table's row type, tagging id, image string and release flag with JSON
 * indices 0 to 2.
 */
namespace Common.Settings.TablesV3 {
	public class BannerTable : Engine.TableV3.TableBase<BannerTable.Row> {

		public class Row : Engine.TableV3.TableRowBase {
			[JsonName(0)]
			public override int Id { get; set; }
			[JsonName(1)]
			public string Img { get; set; }
			[JsonName(2)]
			public bool Release { get; set; }
		}
	}
}
