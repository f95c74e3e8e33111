/// <summary>
/// Icon kinds that the icon test (LoginController.TesyIcon) builds as resource entries:
/// 攻擊特色 (attack trait), 屬性型態 (attribute), 技能標記 (skill mark), 狀態圖示 (status icon).
/// </summary>
public enum IResourceEnum
{
    攻擊特色,
    屬性型態,
    技能標記,
    狀態圖示,
}
