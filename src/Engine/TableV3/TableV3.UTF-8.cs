/*
 * Defines the in-memory table model. BookClient and BookClientSheet describe a workbook and its
 * sheets as JSON-mapped properties. TableBase stores typed rows keyed by Id, and TableRowBase lets
 * any row be read by column name through reflection. Reads through the ITable interface fall back
 * to NullableRow, so chained table[id][column] reads give null for a missing row.
 */
namespace Engine.TableV3 {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using UnityEngine;

	public class BookClient : BookClientSheet {
		[JsonName("sheets")]
		public Dictionary<string, BookClientSheet> Sheets { get; set; }

        public Json ToJson()
        {
            return Json.Parse((object)this);
        }
	}

	public class BookClientSheet {
		[JsonName("name")]
		public string Name { get; set; }

		[JsonName("class")]
		public string ClassName { get; set; }

		[JsonName("tags")]
		public List<string> Tags { get; set; }

		[JsonName("types")]
		public List<string> Types { get; set; }

		[JsonName("descs")]
		public List<string> Descriptions { get; set; }

		[JsonName("foreigns")]
		public List<string> Foreigns { get; set; }

		[JsonName("rows")]
		public List<Json> Rows { get; set; }
	}

	/// <summary>
	/// Shared row returned for missing ids: every column reads as null, Id reads 0, and writes to
	/// Id are ignored.
	/// </summary>
	public struct NullableRow : ITableRow {
		public static readonly NullableRow Instance = new NullableRow();

		public object this[string columnName] {
			get { return null; }
		}

		public int Id {
			get { return 0; }
			set { }
		}
	}

	public class TableBase<RowClass> : IEnumerable, IEnumerable<RowClass>, ITable where RowClass : ITableRow, new() {
		private Dictionary<int, RowClass> _rows = new Dictionary<int, RowClass>();

		#region Public Method

		public bool ContainsRow(int id) {
			return _rows.ContainsKey(id);
		}

		/// <summary>
		/// Objects of any other type are skipped without notice, and a second row with an existing
		/// Id makes Dictionary.Add throw.
		/// </summary>
		public void AddRow(object row) {
			if (row is RowClass) {
				RowClass rowClass = (RowClass)row;

				_rows.Add(rowClass.Id, rowClass);
			}
		}

		public bool TryGetRow(int id, out RowClass row) {
			return _rows.TryGetValue(id, out row);
		}

		#endregion Public Method

		#region Enumeration

		IEnumerator<RowClass> IEnumerable<RowClass>.GetEnumerator() {
			return Rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return Rows.GetEnumerator();
		}

		#endregion Enumeration

		#region Public Prperty

		public RowClass this[int id] {
			// A missing id gives default(RowClass), which is null when RowClass is a class.
			get { RowClass row; TryGetRow(id, out row); return row; }
		}

		ITableRow ITable.this[int id] {
			get { return _rows.ContainsKey(id) ? (ITableRow)_rows[id] : NullableRow.Instance; }
		}

		public int Count {
			get { return _rows.Count; }
		}

		public ICollection<RowClass> Rows {
			get { return _rows.Values; }
		}

		#endregion Public Prperty
	}

	public abstract class TableRowBase : ITableRow {
		/// <summary>
		/// Property lookups are cached per concrete row type and shared by all instances. Only
		/// properties that are found get stored, so a missing column is searched by reflection
		/// again on every read.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, PropertyInfo>> _classes = new Dictionary<Type, Dictionary<string, PropertyInfo>>(10);
		private Type _rowType = null;

		public abstract int Id { get; set; }

		public object this[string columnName] {
			get { object value; TryGetValue(columnName, out value); return value; }
		}

		public bool TryGetValue(string columnName, out object columnValue) {
			_rowType = _rowType ?? GetType();

			Dictionary<string, PropertyInfo> properties;

			if (_classes.TryGetValue(_rowType, out properties) == false) {
				properties = new Dictionary<string, PropertyInfo>(10);
				_classes.Add(_rowType, properties);
			}

			PropertyInfo propertyInfo;

			// Column names are mapped through ToCamelName(false) before the property lookup, and
			// the cache is keyed by the mapped name.
			string name = columnName.ToCamelName(false);

			if (properties.TryGetValue(name, out propertyInfo) == false) {
				propertyInfo = _rowType.GetProperty(name);

				if (propertyInfo == null) {
					columnValue = null;
					return false;
				}

				properties.Add(name, propertyInfo);
			}

			columnValue = propertyInfo.GetValue(this, null);
			return true;
		}
	}
}
