/*
 * On Awake, fills material slots with the items of consumable 10001, one item per slot in order,
 * and clears any slots left over.
 */
using System.Collections.Generic;
using static Common.Data.PBDatas;
using UnityEngine;
using UnityEngine.UI;

namespace GuideBook.ContextPage
{
    public class GBContextPageEvolution02 : MonoBehaviour
    {

        public EvoMaterialItemObj[] MaterialObjs;

        void Awake()
        {
            List<IResourceItem> resourceList = new List<IResourceItem>();
            IResourceItem[] itemArray = Common.Resource.PBResource.GetResoureItemsFromConsumable(10001);
            int itemArrayLen = itemArray.Length;
            for (int i = 0; i < MaterialObjs.Length; i++)
            {
                if (i < itemArrayLen)
                {
                    IResourceItem resource = itemArray[i];
                    MaterialObjs[i].InitialItemInfo(resource, 5);
                    Text txcount = MaterialObjs[i].GetComponentInChildren<Text>();
                    // Owned and required counts both show resource.Count, so each slot reads as
                    // complete, for example 3/3.
                    txcount.text = resource.Count + "/" + resource.Count;
                }
                else
                    MaterialObjs[i].Clear();
            }
        }
    }
}
