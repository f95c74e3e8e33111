/*
 * Holds a final reward record that SetData parses from a server array: a ladder, three package ids
 * and a hero id. Each list property resolves its package id to reward items through PBResource on
 * every read, and AddHeroReward rebuilds the hero card under a given object.
 */
using System.Collections.Generic;
using Common.Players;
using Common.Resource;
using Engine.Utility;
using UnityEngine;

public class CrossFinalReward
{
	public int _totalRankPackId;
	public int _areaRankPackId;
	public int _tokenRankPackId;

	public int _heroId { get; set; }

	public int Ladder { get; set; }

	public void SetData(Json data)
	{
		// The index order is ladder, total pack, hero, area pack, token pack, so the hero sits
		// between the package ids.
		Ladder = (int)data[0];
		_totalRankPackId = (int)data[1];
		_heroId = (int)data[2];
		_areaRankPackId = (int)data[3];
		_tokenRankPackId = (int)data[4];
	}


	public void AddHeroReward(GameObject pos)
	{
		// Existing children are removed first so repeated calls leave one card.
		pos.ExRemoveAllChildren();
		PlayerBase player = new PlayerBase(_heroId);
		player.AddSmallCardObj(pos);
	}

	public List<IResourceItem> TotalRankRewardList
	{
		get
		{
			return PBResource.GetListRewardFromPackage(_totalRankPackId);
		}
	}

	public List<IResourceItem> AreaRankRewardList
	{
		get
		{
			return PBResource.GetListRewardFromPackage(_areaRankPackId);
		}
	}

	public List<IResourceItem> TokenRankRewardList
	{
		get
		{
			return PBResource.GetListRewardFromPackage(_tokenRankPackId);
		}
	}

	List<IResourceItem> RewardList
	{
		get
		{
			// The hero card comes first, then the total-rank package items, which are skipped when
			// the id is 0.
			List<IResourceItem> rewards = new List<IResourceItem>();
			IResourceItem heroReward = PBResource.GetResoureItemFromPackage(ResourceItemType.CARD, 1, _heroId);
			rewards.Add(heroReward);
			if (_totalRankPackId != 0)
			{
				IResourceItem[] areaRewards = PBResource.GetResoureItemsFromPackage(_totalRankPackId);
				for (int i = 0; i < areaRewards.Length; i++)
				{
					rewards.Add(areaRewards[i]);
				}
			}
			return rewards;
		}
	}
}
