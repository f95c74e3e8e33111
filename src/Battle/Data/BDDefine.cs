namespace Battle.Data
{
    // Values that tables and the server send as ints follow the order of the enums they map to
    // (PlayerAttribute, PlayerSep1, SkillType); 0 is the "any / none" value where one exists.

    /// <summary>拼圖準備區 (handles send it as int: Main is 0)</summary>
    public enum BattleBoxType
    {
        Main = 0,
    }

    /// <summary>方向 (1..8 are the eight directions, DirectionMethod.Random relies on it)</summary>
    public enum DirectionType
    {
        NIL = -1,
        Center = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        LeftUp = 5,
        LeftDown = 6,
        RightUp = 7,
        RightDown = 8,
    }

    /// <summary>屬性相剋</summary>
    public enum RelationType
    {
        Normal = 0,
        Good = 1,
        Bad = 2,
    }

    /// <summary>Buffer好壞 (Buff and Passive name the good side)</summary>
    public enum BufferKind
    {
        Good = 0,
        Bad = 1,
        Buff = Good,
        Passive = Good,
    }

    /// <summary>技能類型 (same values as SkillType)</summary>
    public enum ActionType
    {
        Nil = 0,
        Passive = 1,
        Active = 2,
        Open = 3,
    }

    /// <summary>過濾屬性</summary>
    public enum FilterAttributeType
    {
        All = 0,
        Blue = 1,
        Red = 2,
        Green = 3,
        Yellow = 4,
        Random = 5,
        MyAttribute = 6,
    }

    /// <summary>過濾職業</summary>
    public enum FilterSepType
    {
        All = 0,
        Fighter = 1,
        Guard = 2,
        Archer = 3,
        Master = 4,
        Pastor = 5,
        MyAttribute = 6,
    }

    /// <summary>過濾部隊種類</summary>
    public enum FilterKindType
    {
        All = 0,
        Hero = 1,
        Army = 2,
        Building = 3,
        HeroAndArmy = 4,
    }

    /// <summary>選擇屬性</summary>
    public enum SelectAttributeType
    {
        Nil = 0,
        Blue = 1,
        Red = 2,
        Green = 3,
        Yellow = 4,
        Random = 5,
        MyAttribute = 6,
    }

    /// <summary>選擇職業</summary>
    public enum SelectSepType
    {
        Fighter = 1,
        Guard = 2,
        Archer = 3,
        Master = 4,
        Pastor = 5,
    }

    /// <summary>比較方式 (0 matches nothing)</summary>
    public enum EquationType
    {
        GreaterThan = 1,
        GreaterThanOrEqual = 2,
        Equal = 3,
        LessThanOrEqual = 4,
        LessThan = 5,
    }

    /// <summary>取得血量方式</summary>
    public enum GetHpType
    {
        Max = 1,
        Now = 2,
        Lose = 3,
    }

    /// <summary>取得拼圖生產區</summary>
    public enum GetShapeFactorType
    {
        All = 0,
        Right = 1,
        Left = 2,
    }

    /// <summary>拼圖格子種類</summary>
    public enum ShapeKind
    {
        Normal = 0,
        Position = 1,
    }

    /// <summary>拼圖旋轉角度</summary>
    public enum ShapeRotationType
    {
        R0 = 0,
        R90 = 90,
    }

    /// <summary>拼圖陣列大小</summary>
    public enum ShapeArrayType
    {
        ONE_ONE = 1,
        TWO_TWO = 2,
        THREE_THREE = 3,
    }

    /// <summary>外部Buffer資料 [type, [args]] 的位置</summary>
    public enum BufferListIndex
    {
        BufferType = 0,
        Arg = 1,
    }

    /// <summary>外部Buffer種類</summary>
    public enum AwakeBufferType
    {
        Battle32 = 32,
    }

    /// <summary>外部Buffer對象</summary>
    public enum AwakeBufferTarget
    {
        Self = 1,
        Army = 2,
    }
}
