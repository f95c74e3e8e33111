namespace Common.Settings.TablesV3 {
	/// <summary>
	/// 伺服器 列表
	/// </summary>
	public partial class ServerListTable : Engine.TableV3.TableBase<ServerListTable.Row> {
		/// <summary>
		/// Server, Patch and Store are passed on as loaded; nothing here checks their format.
		/// </summary>
		public class Row : Engine.TableV3.TableRowBase {
			/// <summary>
			/// ID
			/// </summary>
			[JsonName(0)]
			public override int Id { get; set; }

			/// <summary>
			/// 伺服器
			/// </summary>
			[JsonName(1)]
			public string Server { get; set; }

			/// <summary>
			/// 補丁
			/// </summary>
			[JsonName(2)]
			public string Patch { get; set; }

			/// <summary>
			/// 資源下載地址
			/// </summary>
			[JsonName(3)]
			public string Store { get; set; }

		}

		/// <summary>
		/// Each sub-table is looked up by its "#server_list#..." key on first access, and the cast
		/// throws if the registered table has a different class.
		/// </summary>
		private ServerSubmitListTable _serverSubmitList = null;
		/// <summary>
		/// 緊急溝通伺服器
		/// </summary>
		public ServerSubmitListTable ServerSubmitList {
			get {
				// Only a non-null result is cached; a null lookup is repeated on the next access.
				return _serverSubmitList ?? (_serverSubmitList = (ServerSubmitListTable)Engine.TableV3.TableManager.GetTable("#server_list#server_submit_list"));
			}
		}

		private ServerDevListTable _serverDevList = null;
		/// <summary>
		/// 開發機
		/// </summary>
		public ServerDevListTable ServerDevList {
			get {
				return _serverDevList ?? (_serverDevList = (ServerDevListTable)Engine.TableV3.TableManager.GetTable("#server_list#server_dev_list"));
			}
		}

		private SocialMediaTable _socialMedia = null;
		/// <summary>
		/// 社群網站
		/// </summary>
		public SocialMediaTable SocialMedia {
			get {
				return _socialMedia ?? (_socialMedia = (SocialMediaTable)Engine.TableV3.TableManager.GetTable("#server_list#social_media"));
			}
		}

	}

	/// <summary>
	/// 緊急溝通伺服器
	/// </summary>
	public partial class ServerListTable {
		public partial class ServerSubmitListTable : Engine.TableV3.TableBase<ServerSubmitListTable.Row> {
			/// <summary>
			/// Columns follow the JsonName numbers. Unlike ServerListTable.Row, this row puts Title
			/// at 1, moves Server to 2, adds the chat address and port at 4 and 5, and moves Store
			/// to 6.
			/// </summary>
			public class Row : Engine.TableV3.TableRowBase {
				/// <summary>
				/// ID
				/// </summary>
				[JsonName(0)]
				public override int Id { get; set; }

				/// <summary>
				/// 標題
				/// </summary>
				[JsonName(1)]
				public string Title { get; set; }

				/// <summary>
				/// 伺服器
				/// </summary>
				[JsonName(2)]
				public string Server { get; set; }

				/// <summary>
				/// 補丁
				/// </summary>
				[JsonName(3)]
				public string Patch { get; set; }

				/// <summary>
				/// 聊天IP
				/// </summary>
				[JsonName(4)]
				public string CahtIp { get; set; }

				/// <summary>
				/// 聊天Port
				/// </summary>
				[JsonName(5)]
				public int ChatPort { get; set; }

				/// <summary>
				/// 資源下載地址
				/// </summary>
				[JsonName(6)]
				public string Store { get; set; }

			}
		}
	}

	/// <summary>
	/// 開發機
	/// </summary>
	public partial class ServerListTable {
		public partial class ServerDevListTable : Engine.TableV3.TableBase<ServerDevListTable.Row> {
			/// <summary>
			/// The column layout matches ServerSubmitListTable.Row column for column.
			/// </summary>
			public class Row : Engine.TableV3.TableRowBase {
				/// <summary>
				/// ID
				/// </summary>
				[JsonName(0)]
				public override int Id { get; set; }

				/// <summary>
				/// 標題
				/// </summary>
				[JsonName(1)]
				public string Title { get; set; }

				/// <summary>
				/// 伺服器
				/// </summary>
				[JsonName(2)]
				public string Server { get; set; }

				/// <summary>
				/// 補丁
				/// </summary>
				[JsonName(3)]
				public string Patch { get; set; }

				/// <summary>
				/// 聊天IP
				/// </summary>
				[JsonName(4)]
				public string CahtIp { get; set; }

				/// <summary>
				/// 聊天Port
				/// </summary>
				[JsonName(5)]
				public int ChatPort { get; set; }

				/// <summary>
				/// 資源下載地址
				/// </summary>
				[JsonName(6)]
				public string Store { get; set; }

			}
		}
	}

	/// <summary>
	/// 社群網站
	/// </summary>
	public partial class ServerListTable {
		public partial class SocialMediaTable : Engine.TableV3.TableBase<SocialMediaTable.Row> {
			/// <summary>
			/// Each row carries only an Id and a Url.
			/// </summary>
			public class Row : Engine.TableV3.TableRowBase {
				/// <summary>
				/// ID
				/// </summary>
				[JsonName(0)]
				public override int Id { get; set; }

				/// <summary>
				/// 網址
				/// </summary>
				[JsonName(1)]
				public string Url { get; set; }

			}
		}
	}
}
