/*
 * Registers a class pair for each ResourceItemType and turns table rows, server Json and packages
 * into IResourceItem objects through that registry. ExInitialize fills
 * ResourceManager._resourceMap, and GetResoureItemFromPackage reads it. Every other builder here
 * passes through GetResoureItemFromPackage, so ExInitialize must run before any of them. The
 * building, foothold, package and consumable readers walk numbered slots of a settings row and
 * stop at the first empty slot. The server readers take the same fields in [type, itemId,
 * quantity] order. The class also has helpers for item textures and display names.
 */
using Common;
using Common.EnhanceItem;
using Common.MaterialItem;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Common.Settings.TablesV3;
using Engine.Datas;
using Engine.Resource;
using Engine.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Common.Resource
{
    public class PBResource : ResourceManager
    {
        /// <summary>
        /// Runs the base ResourceManager.Initialize first and then adds one mapping per resource
        /// type, so every later lookup in _resourceMap depends on this call having run.
        /// </summary>
        public static void ExInitialize()
        {
            //Initial
            ResourceManager.Initialize();
            //Map Resource
            ResourceManager.AddResourceMap(ResourceItemType.GOLD, typeof(GoldItem), typeof(GoldItem));
            ResourceManager.AddResourceMap(ResourceItemType.MONEY, typeof(MoneyItem), typeof(MoneyItem));
            ResourceManager.AddResourceMap(ResourceItemType.STAMINA, typeof(StaminaItem), typeof(StaminaItem));
            // CARD is the only mapping here that pairs PlayerDB with PlayerBase, so the two class
            // slots can hold different types.
            ResourceManager.AddResourceMap(ResourceItemType.CARD, typeof(PlayerDB), typeof(PlayerBase));
            // CARD_SET registers null for its first class and only a second class.
            ResourceManager.AddResourceMap(ResourceItemType.CARD_SET, null, typeof(CardSetItem));
            // The extra-time types STAMINA, SEAL and INTERNAL register only a first class and pass
            // null for the second.
            ResourceManager.AddResourceMap(ResourceItemType.STAMINA_EXTRA_TIME, typeof(StaminaExtraTimeItem), null);
            ResourceManager.AddResourceMap(ResourceItemType.EXP, typeof(FrameItem), typeof(FrameItem));
            ResourceManager.AddResourceMap(ResourceItemType.CROSS_KEY, typeof(CrossItem), typeof(CrossItem));
            ResourceManager.AddResourceMap(ResourceItemType.SEAL_EXTRA_TIME, typeof(SealExtraTimeItem), null);
            ResourceManager.AddResourceMap(ResourceItemType.ITEM_UP, typeof(Common.EnhanceItem.ItemUpDB), typeof(EnhanceItem.ItemUpDB));
            ResourceManager.AddResourceMap(ResourceItemType.ITEM_UP_SET, typeof(ItemUpSetItem), typeof(ItemUpSetItem));
            ResourceManager.AddResourceMap(ResourceItemType.SOUL, typeof(SoulItemDB), typeof(SoulItemDB));
            ResourceManager.AddResourceMap(ResourceItemType.LIGHT_STONE, typeof(LightStoneItemDB), typeof(LightStoneItemDB));
            ResourceManager.AddResourceMap(ResourceItemType.FRIEND_STONE, typeof(FriendStoneItem), typeof(FriendStoneItem));
            ResourceManager.AddResourceMap(ResourceItemType.BOOK, typeof(Common.MaterialItem.BookItemDB), typeof(BookItemDB));
            ResourceManager.AddResourceMap(ResourceItemType.OFFICE_POINT, typeof(OfficePointItemDB), typeof(OfficePointItemDB));
            ResourceManager.AddResourceMap(ResourceItemType.INTERNAL, typeof(InternalItem), typeof(InternalItem));
            ResourceManager.AddResourceMap(ResourceItemType.INTERNAL_EXTRA_TIME, typeof(InternalExtraTimeItem), null);
            ResourceManager.AddResourceMap(ResourceItemType.CONSUME, typeof(StoreItem), typeof(StoreItem));
            ResourceManager.AddResourceMap(ResourceItemType.WEAPON, typeof(PlayerWeaponBase), typeof(PlayerWeaponBase));
            ResourceManager.AddResourceMap(ResourceItemType.FOOD_SET, typeof(FoodSetItem), typeof(FoodSetItem));
            ResourceManager.AddResourceMap(ResourceItemType.FOOD, typeof(FoodItem), typeof(FoodItem));
            ResourceManager.AddResourceMap(ResourceItemType.ATTRIBUTE_FOOD, typeof(AttributeFoodItem), typeof(AttributeFoodItem));
            ResourceManager.AddResourceMap(ResourceItemType.ATTRIBUTE_ITEM_UP, typeof(AttributeItemUpItem), typeof(AttributeItemUpItem));
            ResourceManager.AddResourceMap(ResourceItemType.JIGSAW, typeof(JigSawItemDB), typeof(JigSawItemDB));
            ResourceManager.AddResourceMap(ResourceItemType.ARMY_CHIP, typeof(ArmyChipDB), typeof(ArmyChipDB));
            ResourceManager.AddResourceMap(ResourceItemType.AWAKE, typeof(AwakeItemBase), typeof(AwakeItemBase));
            // BUFF pairs BuffItemDB with BuffItemBase, which are two different types, as CARD
            // does.
            ResourceManager.AddResourceMap(ResourceItemType.BUFF, typeof(BuffItemDB), typeof(BuffItemBase));
            ResourceManager.AddResourceMap(ResourceItemType.HERO_CHIP, typeof(HeroChipDB), typeof(HeroChipDB));
            ResourceManager.AddResourceMap(ResourceItemType.COMMON_CHIP, typeof(CommonChipDB), typeof(CommonChipDB));
            ResourceManager.AddResourceMap(ResourceItemType.CARD_SLOT, typeof(CardSlotItem), typeof(CardSlotItem));
            ResourceManager.AddResourceMap(ResourceItemType.EVENT_KEY, typeof(EventKeyItem), typeof(EventKeyItem));
            ResourceManager.AddResourceMap(ResourceItemType.OFFICE_SKILL, typeof(OfficeSkillItem), typeof(OfficeSkillItem));
            ResourceManager.AddResourceMap(ResourceItemType.ROB_POINT, typeof(RobPointItem), typeof(RobPointItem));
            ResourceManager.AddResourceMap(ResourceItemType.ROB_POINT_EXTRA_TIME, typeof(RobPointExtraTimeItem), typeof(RobPointExtraTimeItem));
            ResourceManager.AddResourceMap(ResourceItemType.OFFICE_POINT_TIME, typeof(OfficePointTime), typeof(OfficePointTime));
            ResourceManager.AddResourceMap(ResourceItemType.WISH_STONE, typeof(WishStoneItem), typeof(WishStoneItem));
            ResourceManager.AddResourceMap(ResourceItemType.BUILDING_MATERIALS, typeof(BuildingMaterialItem), typeof(BuildingMaterialItem));
            ResourceManager.AddResourceMap(ResourceItemType.BUILDING_MATERIALS_SET, typeof(BuildingMaterialsSetItem), typeof(BuildingMaterialsSetItem));
            ResourceManager.AddResourceMap(ResourceItemType.TOKEN, typeof(TokenItem), typeof(TokenItem));
            ResourceManager.AddResourceMap(ResourceItemType.FRIEND_SLOT, typeof(FriendSlotItem), typeof(FriendSlotItem));
        }
        /// <summary>
        /// Builds a single item by invoking the mapped ForPackageClass with one Json argument. The
        /// shape of that argument depends on whether the type carries an item id. Types that are
        /// unmapped, or whose entry has no ForPackageClass, throw InvalidOperationException before
        /// anything is built.
        /// </summary>
        public static IResourceItem GetResoureItemFromPackage(ResourceItemType itemType, int quantity, int itemId = 0)
        {
            //Error
            if (!ResourceManager._resourceMap.ContainsKey(itemType) ||
                ResourceManager._resourceMap[itemType].ForPackageClass == null)
            {
                throw new InvalidOperationException("沒有對應[" + itemType.ToString() + "]類型的讀表資源類別");
            }
            // The object[] or int[] assigned below becomes Json through an implicit conversion.
            // For example, CARD with itemId 5 and quantity 2 gives [(int)CARD, [5, 2]], while GOLD
            // with quantity 100 gives [(int)GOLD, 100].
            Json param = null;
            switch (itemType)
            {
                // Types that name a specific item nest the id and the quantity in an inner array.
                case ResourceItemType.CARD:
                case ResourceItemType.CARD_SET:
                case ResourceItemType.ITEM_UP:
                case ResourceItemType.ITEM_UP_SET:
                case ResourceItemType.SOUL:
                case ResourceItemType.LIGHT_STONE:
                case ResourceItemType.OFFICE_POINT:
                case ResourceItemType.BOOK:
                case ResourceItemType.JIGSAW:
                case ResourceItemType.WEAPON:
                case ResourceItemType.FOOD_SET:
                case ResourceItemType.ATTRIBUTE_FOOD:
                case ResourceItemType.ATTRIBUTE_ITEM_UP:
                case ResourceItemType.FOOD:
                case ResourceItemType.ARMY_CHIP:
                case ResourceItemType.AWAKE:
                case ResourceItemType.BUFF:
                case ResourceItemType.COMMON_CHIP:
                case ResourceItemType.HERO_CHIP:
                case ResourceItemType.CONSUME:
                case ResourceItemType.OFFICE_SKILL:
                case ResourceItemType.BUILDING_MATERIALS:
                case ResourceItemType.BUILDING_MATERIALS_SET:
                case ResourceItemType.TOKEN:
                    {
                        param = new object[]
                        {
                            (int)itemType,
                            new object[] 
                            {
                                itemId,
                                quantity
                            }
                        };
                        break;
                    }
                // All other types, such as currencies and time items, ignore itemId and send only
                // the type and the quantity.
                default:
                    {
                        param = new int[]
                         {
                            (int)itemType,
                            quantity
                         };
                        break;
                    }
            }
            return (IResourceItem)ResourceManager._resourceMap[itemType].ForPackageClass.Invoke(new object[] { param });
        }
        /// <summary>
        /// Reads up to five cost slots of a FootholdBuff row. Each slot is laid out as
        /// [levelTableKey, resourceType, itemId], and the quantity comes from the Level table at
        /// buffLevel.
        /// </summary>
        public static List<IResourceItem> GetCostItemsFromBuilding(int buffBuildingID, int buffLevel)
        {
            //Get Data
            FootholdBuffTable.Row data = PBSettingsV3.FootholdBuff[buffBuildingID];
            //Setting Items
            List<IResourceItem> itemLists = new List<IResourceItem>();
            for (var i = 1; i <= 5; i++)
            {
                List<int> dataRow = data.GetRes(i);
                // A null slot ends the scan, so any slots after the first gap are never read.
                if (dataRow == null)
                {
                    break;
                }
                // Quantity depends on level. For example, if Level[key].Value(3) returns 0, that
                // resource costs nothing at level 3 and is skipped.
                int quantity = PBSettingsV3.Level[dataRow[0]].Value(buffLevel);
                if (quantity == 0)
                {
                    continue;
                }

                IResourceItem item = PBResource.GetResoureItemFromPackage((ResourceItemType)dataRow[1], quantity, dataRow[2]);
                itemLists.Add(item);
            }
            return itemLists;
        }
        /// <summary>
        /// Works like GetCostItemsFromBuilding but reads from the FootholdResource table. It uses
        /// the same five-slot layout and the same skipping of zero quantities.
        /// </summary>
        public static List<IResourceItem> GetCostItemsFromResourceFoothold(int resourceFootholdID, int buffLevel)
        {
            //Get Data
            FootholdResourceTable.Row data = PBSettingsV3.FootholdResource[resourceFootholdID];
            //Setting Items
            List<IResourceItem> itemLists = new List<IResourceItem>();
            for (var i = 1; i <= 5; i++)
            {
                List<int> dataRow = data.GetRes(i);
                if (dataRow == null)
                {
                    break;
                }
                int quantity = PBSettingsV3.Level[dataRow[0]].Value(buffLevel);
                if (quantity == 0)
                {
                    continue;
                }

                IResourceItem item = PBResource.GetResoureItemFromPackage((ResourceItemType)dataRow[1], quantity, dataRow[2]);
                itemLists.Add(item);
            }
            return itemLists;
        }
        //取得禮盒的所有資料
        public static IResourceItem[] GetResoureItemsFromPackage(int packageId)
        {
            // A null row throws IndexOutOfRangeException, so callers get an exception rather than
            // an empty array for an unknown package id.
            PackageFormTable.Row data = PBSettingsV3.PackageForm[packageId];
            if (data == null)
            {
                throw new IndexOutOfRangeException("禮盒表沒有對應[id=" + packageId + "]的欄位");
            }
            List<IResourceItem> itemLists = new List<IResourceItem>();
            // Package rows have up to six slots, each laid out as [resourceType, itemId,
            // quantity]. This order differs from the cost rows, where the first field is a Level
            // table key.
            for (var i = 1; i <= 6; i++)
            {
                Json dataRow = data.GetRes(i);
                if (dataRow != null)
                {
                    var resourceType = (int)dataRow[0];   //Resource
                    var itemId = (int)dataRow[1];   //ItemID
                    var quantity = (int)dataRow[2];   //Quantity
                    itemLists.Add(PBResource.GetResoureItemFromPackage((ResourceItemType)resourceType, quantity, itemId));
                }
                else
                {
                    break;
                }
            }
            return itemLists.ToArray();
        }
        //取得伺服器資訊後，導入為資源
        public static IResourceItem GetResoureItemFromServerPackage(Json data)
        {
            return PBResource.GetResoureItemFromPackage((ResourceItemType)data[0].IntValue, data[2].IntValue, data[1].IntValue);
        }
        /// <summary>
        /// Converts each value of the server Json collection into an item and ignores the keys.
        /// </summary>
        public static IResourceItem[] GetResoureItemsFromServerPackage(Json data)
        {
            List<IResourceItem> itemLists = new List<IResourceItem>();
            foreach (var pair in data)
            {
                Json v = pair.Value;
                itemLists.Add(PBResource.GetResoureItemFromServerPackage(v));
            }
            return itemLists.ToArray();
        }
        ///////
        //輔助
        ///////
        public static List<IResourceItem> GetListRewardFromPackage(int id)
        {
            List<IResourceItem> itemLists = new List<IResourceItem>();

            //Check Id is InValid
            if (id != 0)
            {
                IResourceItem[] reward = GetResoureItemsFromPackage(id);

                reward.ForEach(x => {
                    itemLists.Add(x);
                });
            }
            
            return itemLists;
        }

        //新增資源並顯示Tip
        public static IResourceItem[] ExAddResourceItemsFromServer(Json data, bool showNow = false)
        {
            if (showNow)
            {
                TipManager.ShowComplexItemTip(data);
            }
            return ResourceManager.AddResourceItemsFromServer(data);
        }

        //取得格式 json
        public static Json GetResoureItemToJson(ResourceItemType itemType, int quantity, int itemId)
        {
            //Error
            if (!ResourceManager._resourceMap.ContainsKey(itemType) ||
                ResourceManager._resourceMap[itemType].ForPackageClass == null)
            {
                throw new InvalidOperationException("沒有對應[" + itemType.ToString() + "]類型的讀表資源類別");
            }
            Json param = null;
            switch (itemType)
            {
                // This list differs from the one in GetResoureItemFromPackage. CARD_SET,
                // ITEM_UP_SET, FOOD_SET, BUILDING_MATERIALS_SET and TOKEN are missing here, so
                // they produce the two-int form.
                case ResourceItemType.CARD:
                case ResourceItemType.ITEM_UP:
                case ResourceItemType.SOUL:
                case ResourceItemType.OFFICE_POINT:
                case ResourceItemType.BOOK:
                case ResourceItemType.JIGSAW:
                case ResourceItemType.WEAPON:
                case ResourceItemType.LIGHT_STONE:
                case ResourceItemType.ATTRIBUTE_FOOD:
                case ResourceItemType.ATTRIBUTE_ITEM_UP:
                case ResourceItemType.FOOD:
                case ResourceItemType.ARMY_CHIP:
                case ResourceItemType.AWAKE:
                case ResourceItemType.BUFF:
                case ResourceItemType.COMMON_CHIP:
                case ResourceItemType.HERO_CHIP:
                case ResourceItemType.CONSUME:
                case ResourceItemType.OFFICE_SKILL:
                case ResourceItemType.BUILDING_MATERIALS:
                    {
                        param = new object[]
                        {
                            (int)itemType,
                            new object[] 
                            {
                                itemId,
                                quantity
                            }
                        };
                        break;
                    }
                default:
                    {
                        param = new int[]
                         {
                            (int)itemType,
                            quantity
                         };
                        break;
                    }
            }
            return param;
        }
        //取得消耗物品列表 - 代購交易道具/伙伴能力道具/戰鬥型道具/任務完成/章節完成/出征寶箱
        public static IResourceItem[] GetResoureItemsFromConsumable(int consumableId)
        {
            ConsumablesTable.Row data = PBSettingsV3.Consumables[consumableId];
            if (data == null)
            {
                throw new IndexOutOfRangeException("消耗表沒有對應[id=" + consumableId + "]的欄位");
            }
            List<IResourceItem> itemLists = new List<IResourceItem>();
            for (var i = 1; i <= 5; i++)
            {
                Json dataRow = data.GetRes(i);
                if(dataRow != null)
                {
                    var resourceType = (int)dataRow[0];   //Resource
                    var itemId = (int)dataRow[1];   //ItemID
                    var quantity = (int)dataRow[2];   //Quantity
                    itemLists.Add(PBResource.GetResoureItemFromPackage((ResourceItemType)resourceType, quantity, itemId));
                }
                else
                {
                    break;
                }
            }
            return itemLists.ToArray();
        }
        //取得消耗物品列表 - 代購交易道具/伙伴能力道具/戰鬥型道具/任務完成/章節完成/出征寶箱
        public static List<Json> GetItemsJsonFromConsumable(int consumableId)
        {
            ConsumablesTable.Row data = PBSettingsV3.Consumables[consumableId];
            if (data == null)
            {
                throw new IndexOutOfRangeException("消耗表沒有對應[id=" + consumableId + "]的欄位");
            }
            List<Json> itemLists = new List<Json>();
            for (var i = 1; i <= 5; i++)
            {
                Json dataRow = data.GetRes(i);
                if (dataRow != null)
                {
                    itemLists.Add(dataRow);
                }
                else
                {
                    break;
                }
            }
            return itemLists;
        }
        //Texture
        public static void SetResourceImg(RawImage rawImage, ResourceItemType type)
        {
            // Without a subtype, the path is built from the numeric type value alone and has no
            // file extension.
            rawImage.ExSetTexture(string.Format("images/items/item_{0}", (int)type), 1, StorageType.WeakSave);
        } 
        /// <summary>
        /// A subType of 0 falls back to the type-only image. Any other value selects a per-item
        /// image; for example, type SOUL with subType 7 gives item_{(int)SOUL}_7.png.
        /// </summary>
        public static void SetResourceImg(RawImage rawImage, ResourceItemType type, int subType)
        {
            if(subType == 0)
            {
                SetResourceImg(rawImage, type);
                return;
            }
            rawImage.ExSetTexture(string.Format("images/items/item_{0}_{1}.png", (int)type, subType), 1, StorageType.WeakSave);
        }
        //Get Name
        public static string ResourceTypeName(ResourceItemType type, int subItemId = 0)
        {
            if(type == ResourceItemType.TOKEN)
            {
                return PBSettingsV3.Token[subItemId].Name;
            }
            return PBSettingsV3.Basic[(int)type].CnName;
        }
    }
}
