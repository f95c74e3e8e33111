/*
 * Base class for army units, identified by a table id and carrying born, level and break counters,
 * that also implements IResourceItem. Most identity and stat members are virtual and throw
 * NotSupportedException unless a subclass overrides them. Text members such as Sep1Name,
 * AbilityName and NormalAttackCondition look up PBSettingsV3 tables with those overridden values,
 * so they work only once the subclass supplies them. The image and doll helpers pass TableId and
 * Kind to PlayerImageMethod or the container factories.
 */
using Battle.Data;
using Common.Settings;
using Common.Settings.TablesV3;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Datas;

namespace Common.Players {
  public abstract class PlayerArmyBase : IResourceItem {
    /// <summary>
    /// Only the constructors set the break count, and no setter exists.
    /// </summary>
    private int _break;
    private int _level = 1;
    private int _born = 1;

    /// <summary>
    /// Born and level default to 1 and break to 0 unless the four-argument constructor supplies
    /// them.
    /// </summary>
    public PlayerArmyBase(int id) {
      TableId = id;
      _born = 1;
      _level = 1;
      _break = 0;
    }

    public PlayerArmyBase(int id, int level) {
      TableId = id;
      _born = 1;
      _level = level;
      _break = 0;
    }

    public PlayerArmyBase(int id, int born, int level, int breakNum) {
      TableId = id;
      _born = born;
      _level = level;
      _break = breakNum;
    }

    public int TableId { get; private set; }

    public virtual int Level {
      get { return _level; }
    }

    /// <summary>
    /// Stores the level as given, with no range applied here.
    /// </summary>
    public void SetLevel(int level) {
      _level = level;
    }

    public virtual int Born {
      get { return _born; }
    }

    public void SetBorn(int born) {
      _born = born;
    }

    public virtual int Break {
      get { return _break; }
    }

    /// <summary>
    /// 血量
    /// </summary>
    public virtual int EnhanceHp {
      // The enhancement values default to 0 unless overridden.
      get { return 0; }
    }

    /// <summary>
    /// 攻擊力
    /// </summary>
    public virtual int EnhanceAtk {
      get { return 0; }
    }

    /// <summary>
    /// 防禦力
    /// </summary>
    public virtual int EnhanceDef {
      get { return 0; }
    }

    /// <summary>
    /// StringAbilityRow, AbilityName, AbilityDescription and GetAbilitys all read this row, so they
    /// throw until a subclass overrides it.
    /// </summary>
    public virtual SkillTable.AtkATable.Row AbilityRow {
      get { throw new System.NotSupportedException("特性欄位必須被override!"); }
    }

    protected SkillTable.StringAtkATable.Row StringAbilityRow {
      get { return PBSettingsV3.Skill.StringAtkA[AbilityRow.NameId]; }
    }

    //----------資源介面-----------
    public virtual int Count { get; set; }

    /// <summary>
    /// AddBigCardObj builds its message from this and UsingTypeName indexes a table with it, so
    /// both throw in a subclass that does not override it.
    /// </summary>
    public virtual ResourceItemType ResourceType {
      get { throw new System.NotSupportedException("部隊基礎資料沒有共用資源定義!"); }
    }

    public virtual string ResourceName {
      // Defaults to Name, which also throws unless overridden. ShowTip and UsingTypeMsg go through
      // this property.
      get { return Name; }
    }

    public virtual void AddToResource() {
      throw new System.NotSupportedException("部隊基礎資料無法加入結構中!");
    }

    public void ShowTip(GameObject parent) {
      // Places the tip 50 units above the parent's position, with z set to 0.
      TipManager.ShowTip(Tip.TipID.ItemTip, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0), null);
    }

    public virtual GameObject AddIconObj(GameObject parent, object[] param = null) {
      // Loads the shared icon prefab under the parent and passes this item and the param array to
      // it.
      BaseResourceObj temp = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/PlayerItemIcon", this, param);
      return temp.gameObject;
    }

    public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null) {
      // Logs the error and returns null, so callers must handle a missing card object.
      DebugEx.LogError("部隊基礎資源沒有對應的小卡!");
      return null;
    }

    public virtual GameObject AddBigCardObj(GameObject parent, object[] param = null) {
      DebugEx.LogError("[" + ResourceType + "]資源沒有對應的大卡!");
      return null;
    }

    //------------------------資料------------------------
    public virtual string Name {
      get { throw new System.NotSupportedException("部隊名稱必須要override!"); }
    }

    public virtual PlayerKind Kind {
      get { throw new System.NotSupportedException("部隊類型必須要override!"); }
    }

    #region 星、部、屬性、血傷防
    public virtual int Star {
      get { return 1; }
    }

    public virtual PlayerSep1 Sep {
      get { return PlayerSep1.Nil; }
    }

    public string Sep1Name {
      // Indexes the StringSep table by the integer value of Sep, which is Nil in the base class.
      get { return PBSettingsV3.Card.StringSep[(int)Sep].Name; }
    }

    public virtual PlayerAttribute Attribute {
      get { throw new System.NotSupportedException("卡片屬性必須要override!"); }
    }

    public virtual PlayerRacial Racial {
      get { return PlayerRacial.Nil; }
    }

    //血
    public virtual int ConfigHp {
      get { throw new System.NotSupportedException("ConfigHp必須要override!"); }
    }

    public virtual int Hp {
      get { throw new System.NotSupportedException("Hp必須要override!"); }
    }
    //攻
    public virtual int ConfigAtk {
      get { throw new System.NotSupportedException("ConfigAtk必須要override!"); }
    }

    public virtual int Atk {
      get { throw new System.NotSupportedException("Atk必須要override!"); }
    }
    //防
    public virtual int ConfigDef {
      get { throw new System.NotSupportedException("ConfigDef必須要override!"); }
    }

    public virtual int Def {
      get { throw new System.NotSupportedException("Def必須要override!"); }
    }

    //命中力
    public virtual int Hit {
      get { throw new System.NotSupportedException("Hit必須要override!"); }
    }
    #endregion

    /// <summary>
    /// 加入卡片圖(會隨時間載入下一張，for 正式遊戲顯示用)
    /// </summary>
    public void AddCardImage(PlayerImageSize size, RawImage targetImage) {
      // This overload draws into an existing RawImage. The next overload creates a
      // PlayerImageContainer on the target and returns it.
      PlayerImageMethod.AddImage(targetImage, TableId, size, Kind);
    }
    /// <summary>
    /// 加入卡片圖Icon
    /// </summary>
    public PlayerImageContainer AddCardImage(GameObject target, PlayerImageSize size, UguiFxName defaultFxName) {
      return PlayerImageContainer.Create(target, TableId, size, Kind, defaultFxName);
    }
    /// <summary>
    /// 預載某一張卡圖
    /// </summary>
    public IEnumerator PreloadCardImage(PlayerImageSize size) {
      // Hands back PlayerImageMethod's enumerator for this table id, size and kind unchanged.
      return PlayerImageMethod.PreloadImage(TableId, size, Kind);
    }

    /// <summary>
    /// 加入小人Custom，直接吃靜態路徑(建立在ArmedInfo下)
    /// </summary>
    public void AddDollObj(GameObject parent, string name = null) {
      PlayerImageMethod.AddDoll(parent, TableId, Kind, name);
    }

    /// <summary>
    /// 加入小人(建立在ArmedInfo下)
    /// </summary>
    public PlayerDollContainer AddDollObj(GameObject parent, UguiFxName defaultFxName, PlayerDollAction defaultDollAction) {
      return PlayerDollContainer.Create(parent, TableId, Kind, defaultFxName, defaultDollAction);
    }

    /// <summary>
    /// 預載卡片小人
    /// </summary>
    public IEnumerator PreloadDollObj(StorageType storageType = StorageType.WeakSave) {
      // Weak storage is used unless the caller chooses another StorageType.
      return PlayerImageMethod.PreloadDoll(TableId, Kind, storageType);
    }

    public virtual int NormalAttackId {
      get { throw new System.NotSupportedException("普通攻擊必須要override!"); }
    }

    public string NormalAttackCondition {
      // Reads the name of the StringAtkS row keyed by NormalAttackId, so it needs that id to be
      // overridden.
      get { return PBSettingsV3.Skill.StringAtkS[NormalAttackId].Name; }
    }

    public string AbilityName {
      get { return StringAbilityRow.Name; }
    }

    public string AbilityDescription {
      get { return StringAbilityRow.Msg; }
    }

    public List<SkillDataStruct> GetAbilitys() {
      return AbilityRow.GetStructs();
    }

    public virtual string UsingTypeName {
      // Indexes StringBasic by the integer value of ResourceType.
      get { return PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName; }
    }

    public virtual string UsingTypeMsg {
      get { return ResourceName; }
    }

    public virtual string UsingDescriptionMsg {
      get { return string.Empty; }
    }
  }
}
