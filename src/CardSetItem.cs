/*
 * Wraps a configured card set as a resource item. The constructor rejects set ids of zero or
 * below, loads the card ids through the card-form settings, and rejects an empty set. Cards turns
 * those ids into PlayerBase objects when read. Adding to resources, tips and icons throw
 * NotSupportedException, and the card views log an error and return null.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// 卡片集物件
/// </summary>
public class CardSetItem : IResourceItem
{
    /// <summary>
    /// Card ids as returned by CardForm.GetCards; Cards skips any zero entries.
    /// </summary>
    protected System.Collections.Generic.IList<int> _cardIds;

    public CardSetItem(int cardsetId)
    {
        if(cardsetId <= 0 )
        {
            throw new System.IndexOutOfRangeException("卡片集id[" + cardsetId + "]範圍錯誤");
        }

        CardsetId = cardsetId;
        // Reached only for positive ids; an empty result makes the next check throw.
        _cardIds = Common.Settings.PBSettingsV3.CardForm.GetCards(cardsetId);

		if(_cardIds.Count == 0){
			throw new System.IndexOutOfRangeException("卡片集id[" + cardsetId + "]中沒有任何卡片");
		}
    }

    /// <summary>
    /// 使用json資料建立一個卡片集
    /// </summary>
    public CardSetItem(Json data) : this(data[1][0].IntValue) { }

    public int CardsetId { get; private set; }

    /// <summary>
    /// Neither constructor sets this, so it stays 0 unless a caller assigns it.
    /// </summary>
    public int Count { get; set; }

    public ResourceItemType ResourceType { get { return ResourceItemType.CARD; } }

    public string ResourceName { get { return "卡片集"; } }


    public void AddToResource()
    {
        throw new System.NotSupportedException("卡片集無法加入資源中, 卡片資料必須由Server給定");
    }

    public void ShowTip(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源Tip物件(待補)", ResourceType));
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源Icon物件(待補)", ResourceType));
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
        return null;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        DebugEx.LogError("[" + ResourceType + "]資源沒有對應的大卡!");
        return null;
    }

    public Common.Players.PlayerBase[] Cards
    {
        get
        {
            // Each read creates new PlayerBase instances, one for each non-zero id. For example,
            // ids [3, 0, 0, 8] yield two cards.
            System.Collections.Generic.List<Common.Players.PlayerBase> playerList = new System.Collections.Generic.List<Common.Players.PlayerBase>();
            for(int index = 0; index < _cardIds.Count; index++)
            {
                if (_cardIds[index] == 0) continue;
                var player = new Common.Players.PlayerBase(_cardIds[index]);
                playerList.Add(player);
            }

            return playerList.ToArray();
        }
    }

    public string UsingTypeName
    {
        get
        {
            return string.Empty;
        }
    }

    public string UsingTypeMsg
    {
        get
        {
            return string.Empty;
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return string.Empty;
        }
    }
}
