/*
 * Turns server mail rows into MailRow objects sorted with the highest Id first. After every change
 * it keeps the mail count in AllBuildStatus.MailInfo in step with the list. Each MailRow decodes
 * its name, subtitle, time and attached resource items from one row.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Settings;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class MailUIData : BaseUIData
    {
        public List<MailRow> _mailList;

        public List<MailRow> MailList
        {
            get { return _mailList; }
        }

        /// <summary>
        /// Replaces the list on each call. A null or empty input leaves the list empty and
        /// publishes a count of 0.
        /// </summary>
        public void SetData(Json rowdatas)
        {
            _mailList = new List<MailRow>();
            if (rowdatas != null && rowdatas.Count > 0)
            {
                foreach (KeyValuePair<string, Json> row in rowdatas)
                {
                    Json rowData = row.Value;
                    MailRow mailRow = new MailRow(rowData);
                    _mailList.Add(mailRow);
                }
            }
            _mailList = _mailList.OrderByDescending(c => c.Id).ToList();

            AllBuildStatus.MailInfo.Value = _mailList.Count;
        }

        public void DeleteSingleMail(int id)
        {
            // Does nothing until SetData has created the list.
            if (_mailList == null)
                return;
            _mailList.RemoveAll(c => c.HasGot == true);
            AllBuildStatus.MailInfo.Value = _mailList.Count;
        }

        public void DeleteAllMail()
        {
            if (_mailList == null)
                return;
            _mailList = new List<MailRow>();
            AllBuildStatus.MailInfo.Value = 0;
        }
    }

    public class MailRow
    {
        private List<IResourceItem> _mailItems;

        /// <summary>
        /// Reads "id", then "n" as a pair of name and subtitle, then "t" converted by
        /// ExGetYYYYMMDD. HasGot always starts false.
        /// </summary>
        public MailRow(Json rowData)
        {
            _mailItems = new List<IResourceItem>();
            Id = rowData["id"].IntValue;
            Name = rowData["n"][0].StringValue;
            SubName = rowData["n"][1].StringValue;
            Time = rowData["t"].StringValue.ExGetYYYYMMDD();
            HasGot = false;

            // Each entry of "m" is an array: element 0 is the resource type, and elements 2 and 1
            // are passed in that order as the next two arguments. The loop stops at the first null
            // entry, so any entries after it are dropped.
            Json itemArray = rowData["m"];
            foreach (KeyValuePair<string, Json> item in itemArray)
            {
                if (item.Value == null)
                    break;
                Json value = item.Value;
                IResourceItem mailitemData = global::Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)value[0].IntValue, value[2].IntValue, value[1].IntValue);
                _mailItems.Add(mailitemData);
            }
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string SubName { get; set; }
        public string Time { get; set; }
        public bool HasGot { get; set; }
        public List<IResourceItem> MailItems { get { return _mailItems; } }
    }
}
