/*
 * Reads one cell from a TableV3 table by form, sheet, column and row id. The read happens either
 * on demand through TableV3Column.value or once at Start, where it fills the sibling Text
 * component. Both paths build the table name the same way and look it up through TableManager. If
 * any key is empty, the id is not positive, or the table or row is absent, they give null or leave
 * the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Engine.TableV3.Additional
{
    [System.Serializable]
    public class TableV3Column
    {
        public string formName;
        public string sheetName;
        public string columnName;
        public int id;
        
        public object value
        {
            get
            {
                if (string.IsNullOrEmpty(formName) ||
                    string.IsNullOrEmpty(sheetName) ||
                    string.IsNullOrEmpty(columnName) ||
                    id <= 0)
                {
                    return null;
                }

                ITable table;
                object result = null;

                // When the form and sheet names are equal, the form name is used alone; otherwise
                // the two are joined, so "Item" and "Weapon" give "ItemWeapon".
                string tableName = (formName == sheetName) ? formName : (formName + sheetName);

                if (TableManager.TryGetTable(tableName, out table) &&
                    table.ContainsRow(id))
                {
                    result = table[id][columnName];
                }

                return result;
            }
        }
    }

    [RequireComponent(typeof(Text))]
    public class TextFromTableV3 : MonoBehaviour
    {
        [HideInInspector] public string formName;
        [HideInInspector] public string sheetName;
        [HideInInspector] public string columnName;
        [HideInInspector] public int id;

        private void Start()
        {
            if (string.IsNullOrEmpty(formName) ||
                string.IsNullOrEmpty(sheetName) ||
                string.IsNullOrEmpty(columnName) ||
                id <= 0)
            {
                return;
            }

            ITable table;
            object result = null;

            string tableName = (formName == sheetName) ? formName : (formName + sheetName);

            if (TableManager.TryGetTable(tableName, out table) &&
                table.ContainsRow(id))
            {
                result = table[id][columnName];
            }

            // A null result keeps whatever content the Text already held.
            if (result != null)
            {
                GetComponent<Text>().text = result.ToString();
            }
        }
    }
}
