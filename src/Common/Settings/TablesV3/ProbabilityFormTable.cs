using System.Collections.Generic;
namespace Common.Settings.TablesV3 {
	/// <summary>
	/// 機率表
	/// </summary>
	public partial class ProbabilityFormTable : Engine.TableV3.TableBase<ProbabilityFormTable.Row> {
		/// <summary>
		/// A row holds up to 22 reward slots of four columns each: type, item, quantity and rate
		/// type. The accessor methods below read a slot by its 1-based index through the row
		/// indexer, using snake-case column keys rather than the property names.
		/// </summary>
		public class Row : Engine.TableV3.TableRowBase {
			/// <summary>
			/// ID
			/// </summary>
			[JsonName(0)]
			public override int Id { get; set; }
			
			/// <summary>
			/// 類型1
			/// </summary>
			[JsonName(1)]
			public int Type1 { get; set; }
			
			/// <summary>
			/// 物品1
			/// </summary>
			[JsonName(2)]
			public int Items1 { get; set; }
			
			/// <summary>
			/// 數量1
			/// </summary>
			[JsonName(3)]
			public int Quantity1 { get; set; }
			
			/// <summary>
			/// 機率類型1
			/// </summary>
			[JsonName(4)]
			public int StrType1 { get; set; }
			
			/// <summary>
			/// 類型2
			/// </summary>
			[JsonName(5)]
			public int Type2 { get; set; }
			
			/// <summary>
			/// 物品2
			/// </summary>
			[JsonName(6)]
			public int Items2 { get; set; }
			
			/// <summary>
			/// 數量2
			/// </summary>
			[JsonName(7)]
			public int Quantity2 { get; set; }
			
			/// <summary>
			/// 機率類型2
			/// </summary>
			[JsonName(8)]
			public int StrType2 { get; set; }
			
			/// <summary>
			/// 類型3
			/// </summary>
			[JsonName(9)]
			public int Type3 { get; set; }
			
			/// <summary>
			/// 物品3
			/// </summary>
			[JsonName(10)]
			public int Items3 { get; set; }
			
			/// <summary>
			/// 數量3
			/// </summary>
			[JsonName(11)]
			public int Quantity3 { get; set; }
			
			/// <summary>
			/// 機率類型3
			/// </summary>
			[JsonName(12)]
			public int StrType3 { get; set; }
			
			/// <summary>
			/// 類型4
			/// </summary>
			[JsonName(13)]
			public int Type4 { get; set; }
			
			/// <summary>
			/// 物品4
			/// </summary>
			[JsonName(14)]
			public int Items4 { get; set; }
			
			/// <summary>
			/// 數量4
			/// </summary>
			[JsonName(15)]
			public int Quantity4 { get; set; }
			
			/// <summary>
			/// 機率類型4
			/// </summary>
			[JsonName(16)]
			public int StrType4 { get; set; }
			
			/// <summary>
			/// 類型5
			/// </summary>
			[JsonName(17)]
			public int Type5 { get; set; }
			
			/// <summary>
			/// 物品5
			/// </summary>
			[JsonName(18)]
			public int Items5 { get; set; }
			
			/// <summary>
			/// 數量5
			/// </summary>
			[JsonName(19)]
			public int Quantity5 { get; set; }
			
			/// <summary>
			/// 機率類型5
			/// </summary>
			[JsonName(20)]
			public int StrType5 { get; set; }
			
			/// <summary>
			/// 類型6
			/// </summary>
			[JsonName(21)]
			public int Type6 { get; set; }
			
			/// <summary>
			/// 物品6
			/// </summary>
			[JsonName(22)]
			public int Items6 { get; set; }
			
			/// <summary>
			/// 數量6
			/// </summary>
			[JsonName(23)]
			public int Quantity6 { get; set; }
			
			/// <summary>
			/// 機率類型6
			/// </summary>
			[JsonName(24)]
			public int StrType6 { get; set; }
			
			/// <summary>
			/// 類型7
			/// </summary>
			[JsonName(25)]
			public int Type7 { get; set; }
			
			/// <summary>
			/// 物品7
			/// </summary>
			[JsonName(26)]
			public int Items7 { get; set; }
			
			/// <summary>
			/// 數量7
			/// </summary>
			[JsonName(27)]
			public int Quantity7 { get; set; }
			
			/// <summary>
			/// 機率類型7
			/// </summary>
			[JsonName(28)]
			public int StrType7 { get; set; }
			
			/// <summary>
			/// 類型8
			/// </summary>
			[JsonName(29)]
			public int Type8 { get; set; }
			
			/// <summary>
			/// 物品8
			/// </summary>
			[JsonName(30)]
			public int Items8 { get; set; }
			
			/// <summary>
			/// 數量8
			/// </summary>
			[JsonName(31)]
			public int Quantity8 { get; set; }
			
			/// <summary>
			/// 機率類型8
			/// </summary>
			[JsonName(32)]
			public int StrType8 { get; set; }
			
			/// <summary>
			/// 類型9
			/// </summary>
			[JsonName(33)]
			public int Type9 { get; set; }
			
			/// <summary>
			/// 物品9
			/// </summary>
			[JsonName(34)]
			public int Items9 { get; set; }
			
			/// <summary>
			/// 數量9
			/// </summary>
			[JsonName(35)]
			public int Quantity9 { get; set; }
			
			/// <summary>
			/// 機率類型9
			/// </summary>
			[JsonName(36)]
			public int StrType9 { get; set; }
			
			/// <summary>
			/// 類型10
			/// </summary>
			[JsonName(37)]
			public int Type10 { get; set; }
			
			/// <summary>
			/// 物品10
			/// </summary>
			[JsonName(38)]
			public int Items10 { get; set; }
			
			/// <summary>
			/// 數量10
			/// </summary>
			[JsonName(39)]
			public int Quantity10 { get; set; }
			
			/// <summary>
			/// 機率類型10
			/// </summary>
			[JsonName(40)]
			public int StrType10 { get; set; }
			
			/// <summary>
			/// 類型11
			/// </summary>
			[JsonName(41)]
			public int Type11 { get; set; }
			
			/// <summary>
			/// 物品11
			/// </summary>
			[JsonName(42)]
			public int Items11 { get; set; }
			
			/// <summary>
			/// 數量11
			/// </summary>
			[JsonName(43)]
			public int Quantity11 { get; set; }
			
			/// <summary>
			/// 機率類型11
			/// </summary>
			[JsonName(44)]
			public int StrType11 { get; set; }
			
			/// <summary>
			/// 類型12
			/// </summary>
			[JsonName(45)]
			public int Type12 { get; set; }
			
			/// <summary>
			/// 物品12
			/// </summary>
			[JsonName(46)]
			public int Items12 { get; set; }
			
			/// <summary>
			/// 數量12
			/// </summary>
			[JsonName(47)]
			public int Quantity12 { get; set; }
			
			/// <summary>
			/// 機率類型12
			/// </summary>
			[JsonName(48)]
			public int StrType12 { get; set; }
			
			/// <summary>
			/// 類型13
			/// </summary>
			[JsonName(49)]
			public int Type13 { get; set; }
			
			/// <summary>
			/// 物品13
			/// </summary>
			[JsonName(50)]
			public int Items13 { get; set; }
			
			/// <summary>
			/// 數量13
			/// </summary>
			[JsonName(51)]
			public int Quantity13 { get; set; }
			
			/// <summary>
			/// 機率類型13
			/// </summary>
			[JsonName(52)]
			public int StrType13 { get; set; }
			
			/// <summary>
			/// 類型14
			/// </summary>
			[JsonName(53)]
			public int Type14 { get; set; }
			
			/// <summary>
			/// 物品14
			/// </summary>
			[JsonName(54)]
			public int Items14 { get; set; }
			
			/// <summary>
			/// 數量14
			/// </summary>
			[JsonName(55)]
			public int Quantity14 { get; set; }
			
			/// <summary>
			/// 機率類型14
			/// </summary>
			[JsonName(56)]
			public int StrType14 { get; set; }
			
			/// <summary>
			/// 類型15
			/// </summary>
			[JsonName(57)]
			public int Type15 { get; set; }
			
			/// <summary>
			/// 物品15
			/// </summary>
			[JsonName(58)]
			public int Items15 { get; set; }
			
			/// <summary>
			/// 數量15
			/// </summary>
			[JsonName(59)]
			public int Quantity15 { get; set; }
			
			/// <summary>
			/// 機率類型15
			/// </summary>
			[JsonName(60)]
			public int StrType15 { get; set; }
			
			/// <summary>
			/// 類型16
			/// </summary>
			[JsonName(61)]
			public int Type16 { get; set; }
			
			/// <summary>
			/// 物品16
			/// </summary>
			[JsonName(62)]
			public int Items16 { get; set; }
			
			/// <summary>
			/// 數量16
			/// </summary>
			[JsonName(63)]
			public int Quantity16 { get; set; }
			
			/// <summary>
			/// 機率類型16
			/// </summary>
			[JsonName(64)]
			public int StrType16 { get; set; }
			
			/// <summary>
			/// 類型17
			/// </summary>
			[JsonName(65)]
			public int Type17 { get; set; }
			
			/// <summary>
			/// 物品17
			/// </summary>
			[JsonName(66)]
			public int Items17 { get; set; }
			
			/// <summary>
			/// 數量17
			/// </summary>
			[JsonName(67)]
			public int Quantity17 { get; set; }
			
			/// <summary>
			/// 機率類型17
			/// </summary>
			[JsonName(68)]
			public int StrType17 { get; set; }
			
			/// <summary>
			/// 類型18
			/// </summary>
			[JsonName(69)]
			public int Type18 { get; set; }
			
			/// <summary>
			/// 物品18
			/// </summary>
			[JsonName(70)]
			public int Items18 { get; set; }
			
			/// <summary>
			/// 數量18
			/// </summary>
			[JsonName(71)]
			public int Quantity18 { get; set; }
			
			/// <summary>
			/// 機率類型18
			/// </summary>
			[JsonName(72)]
			public int StrType18 { get; set; }
			
			/// <summary>
			/// 類型19
			/// </summary>
			[JsonName(73)]
			public int Type19 { get; set; }
			
			/// <summary>
			/// 物品19
			/// </summary>
			[JsonName(74)]
			public int Items19 { get; set; }
			
			/// <summary>
			/// 數量19
			/// </summary>
			[JsonName(75)]
			public int Quantity19 { get; set; }
			
			/// <summary>
			/// 機率類型19
			/// </summary>
			[JsonName(76)]
			public int StrType19 { get; set; }
			
			/// <summary>
			/// 類型20
			/// </summary>
			[JsonName(77)]
			public int Type20 { get; set; }
			
			/// <summary>
			/// 物品20
			/// </summary>
			[JsonName(78)]
			public int Items20 { get; set; }
			
			/// <summary>
			/// 數量20
			/// </summary>
			[JsonName(79)]
			public int Quantity20 { get; set; }
			
			/// <summary>
			/// 機率類型20
			/// </summary>
			[JsonName(80)]
			public int StrType20 { get; set; }
			
			/// <summary>
			/// 類型21
			/// </summary>
			[JsonName(81)]
			public int Type21 { get; set; }
			
			/// <summary>
			/// 物品21
			/// </summary>
			[JsonName(82)]
			public int Items21 { get; set; }
			
			/// <summary>
			/// 數量21
			/// </summary>
			[JsonName(83)]
			public int Quantity21 { get; set; }
			
			/// <summary>
			/// 機率類型21
			/// </summary>
			[JsonName(84)]
			public int StrType21 { get; set; }
			
			/// <summary>
			/// 類型22
			/// </summary>
			[JsonName(85)]
			public int Type22 { get; set; }
			
			/// <summary>
			/// 物品22
			/// </summary>
			[JsonName(86)]
			public int Items22 { get; set; }
			
			/// <summary>
			/// 數量22
			/// </summary>
			[JsonName(87)]
			public int Quantity22 { get; set; }
			
			/// <summary>
			/// 機率類型22
			/// </summary>
			[JsonName(88)]
			public int StrType22 { get; set; }
			

			/// <summary>
			/// 取得資源類型_ID
			/// </summary>
			public int TypeId(int index){
				// TypeId(3) reads "type_3". A null value gives -1, which ItemsNum takes as the end
				// of the slot list.
				var temp = this["type_" + index];
				if (temp == null) {
					return -1;
				}
				return (int)temp;
			}
			/// <summary>
			/// 取得資源類型
			/// </summary>
			public ResourceItemType Type(int index){
				// Casting -1 or any unlisted number to the enum does not throw; it yields a value
				// with no named member.
				return (ResourceItemType)TypeId(index);
			}
			/// <summary>
			/// 取得物品ID
			/// </summary>
			public int Item(int index){
				// A missing item gives -1. Only 0 is skipped by GetProbabilityFormContent.
				var temp = this["items_" + index];
				if (temp == null) {
					return -1;
				}
				return (int)temp;
			}
			/// <summary>
			/// 取得數量
			/// </summary>
			public int Quantity(int index){
				// A missing quantity gives -1, and ItemsNum stops there.
				var temp = this["quantity_" + index];
				if (temp == null) {
					return -1;
				}
				return (int)temp;
			}
			/// <summary>
			/// 取得機率類型_ID
			/// </summary>
			public int ProbabilityTypeId(int index) {
				// The key is "str_type_" + index, matching the StrTypeN columns.
				var temp = this["str_type_" + index];
				if (temp == null) {
					return -1;
				}
				return (int)temp;
			}
			/// <summary>
			/// 取得機率類型
			/// </summary>
			public ProbabilityType ProbabilityType(int code){
				// Despite the name code, this is the same 1-based slot index the other accessors
				// take.
				return (ProbabilityType)ProbabilityTypeId(code);
			}
			
			/// <summary>
			///	計算出總共有幾種物品
			/// </summary>
			public int ItemsNum{
				get {
					var itemsNum = 0;
					// The loop has no upper bound. It ends only when a slot reads a type or
					// quantity of 0 or less, so some slot, at the latest slot 23, has to read as
					// empty.
					for (int count = 0 ; ; count++) {
						// Counting stops at the first gap. With slots 1 and 2 filled, 3 empty and
						// 4 filled, the result is 2, and slot 4 is never read.
						if (TypeId(count + 1) <= 0 || Quantity(count + 1) <= 0) {
							break;
						}
						itemsNum = count + 1;
					}
					return itemsNum;
				}
			}

			/// <summary>
			///	取機率表物品內容
			/// </summary>
			public IList<ProbabilityFormStruct> GetProbabilityFormContent {
				get{
					// A new list is built on every get, and every set is expanded again, so
					// callers that read it more than once should keep the result.
					IList<ProbabilityFormStruct> result = new List<ProbabilityFormStruct>();
					// ItemsNum walks the slots on every call, so it is read once into n.
					for (int count = 1, n = this.ItemsNum; count <= n; count++) {
						var i = count;
						var itemType = this.Type(i);
						var itemId = this.Item(i);
						// 為0就不加入了
						if (itemId == 0) {
							continue;
						}
						var itemQuantity = this.Quantity(i);
						var probabilityType = this.ProbabilityType(i);
						// The argument order is type, quantity, then item ID.
						var itemData = Common.Resource.PBResource.GetResoureItemFromPackage(itemType, itemQuantity, itemId);
						// Every resulting entry keeps the probability type of the slot it came
						// from. The set casts below assume the returned item is of the matching
						// set class; any other class throws InvalidCastException.
						switch (itemType) {
							case ResourceItemType.CARD_SET: { // 英雄卡組拆成每張卡各新增一筆
								var cardItemSet = (CardSetItem)itemData;
								var itemCards = cardItemSet.Cards;
								for (int j = 0; j < itemCards.Length; j++) {
									result.Add(new ProbabilityFormStruct(itemCards[j], probabilityType));
								}
							} break;
							case ResourceItemType.FOOD_SET: { // 升級材料包拆成每個材料各新增一筆
								var foodItemSet = (FoodSetItem)itemData;
								var foodItems = foodItemSet.Foods;
								for (int j = 0; j < foodItems.Length; j++) {
									result.Add(new ProbabilityFormStruct(foodItems[j], probabilityType));
								}
							} break;
							case ResourceItemType.ITEM_UP_SET: { // 強化石材料包拆成每個強化石各新增一筆
								var itemUpSetItem = (ItemUpSetItem)itemData;
								var itemUps = itemUpSetItem.ItemUps;
								for (int j = 0; j < itemUps.Length; j++) {
									result.Add(new ProbabilityFormStruct(itemUps[j], probabilityType));
								}
							} break;
							case ResourceItemType.BUILDING_MATERIALS_SET: { // 建築材料包拆成每個建築材料各新增一筆
								var buildingMaterialItemSetItem = (BuildingMaterialsSetItem)itemData;
								var buildingMaterialItems = buildingMaterialItemSetItem.BuildMaterials;
								for (int j = 0; j < buildingMaterialItems.Length; j++) {
									result.Add(new ProbabilityFormStruct(buildingMaterialItems[j], probabilityType));
								}
							} break;
							// Types that are not sets are added as a single entry.
							default: {
								result.Add(new ProbabilityFormStruct(itemData, probabilityType));
							} break;
						}
					}
					// Entries follow slot order, with set contents in their array order. The list
					// is empty when slot 1 has no type or quantity.
					return result;
				}
			}
		}
	}
}
