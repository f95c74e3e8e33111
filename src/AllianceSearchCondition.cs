/*
 * Shows the advanced alliance search panel and edits the search-data object it is handed, keeping
 * a reference to it rather than making a copy. The power-limit control writes its value back
 * through a callback, and the toggle writes the join-only flag. addObject loads the prefab,
 * attaches it under the parent and calls init, which must run before any callback because they all
 * use the stored data.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine.Utility;
using Assets.Alliance.Scripts;

public class AllianceSearchCondition : MonoBehaviour
{
	[Comment("總戰力條件", CommentType.Info)]
	public Text AbilityLimit;

	[Comment("只顯示可加入聯盟", CommentType.Info)]
	public Toggle IsFullToggle;

	[Comment("戰力條件UI", CommentType.Info)]
	public AllianceLimitObj AddSubObj;

    private AllianceSerchData _data;

	public static GameObject addObject(GameObject parent, AllianceSerchData data)
	{
		var obj = Resources.Load("Alliance/Prefab/AllianceSearchCondition", typeof(GameObject)) as GameObject;

		if (obj == null)
		{
			// A missing prefab returns null and creates nothing.
			return null;
		}

		var Tar = parent.ExAddChild(obj);

        Tar.transform.GetComponent<AllianceSearchCondition>().init(data);

		return Tar;
	}

    private void init(AllianceSerchData data)
    {
        _data = data;
        AddSubObj.Init(_data.Limit, AfterAddSubUpdate);
        showIsFullMember();
    }

    private void AfterAddSubUpdate()
    {
        // Runs after each change in the limit control and copies its current value into the shared
        // search data.
        _data.Limit = AddSubObj.Value;
    }

    private void showIsFullMember()
    {
         IsFullToggle.isOn = _data.IsFullMember;
    }

    public void OnToggle(bool status)
    {
        _data.IsFullMember = status;
        showIsFullMember();
    }

    public void CloseUI()
    {
        Destroy(this.gameObject);
    }
}
