/// <summary>
/// Wraps a Json record and reads player fields by fixed position. Note that EnhanceDef reads slot 4
/// and EnhanceAtk slot 5. Break and Awake fall back to 0 when null, Lock falls back to false when
/// the record has fewer than 11 entries, and Level, Tec and Lock write back into the same Json.
/// </summary>
public class PlayerDBData {
  public PlayerDBData(Json db) {
    DB = db;
  }
  public Json DB { get; private set; }
  public int Id { get { return (int)DB[0]; } }
  public int Level { get { return (int)DB[1]; } set { DB[1] = value; } }
  public int Born { get { return (int)DB[2]; } }
  public int EnhanceHp { get { return (int)DB[3]; } }
  public int EnhanceAtk { get { return (int)DB[5]; } }
  public int EnhanceDef { get { return (int)DB[4]; } }
  public int Break { get { return DB[6] != null ? (int)DB[6] : 0; } }
  public int Awake { get { return DB[7] != null ? (int)DB[7] : 0; } }
  public int Evo { get { return (int)DB[8]; } }
  public int Tec { get { return (int)DB[9]; } set { DB[9] = value; } }
  public bool Lock { get { return DB.Count > 10 ? (bool)DB[10] : false; } set { DB[10] = value; } }

  public override string ToString() {
    return DB.ToString();
  }
}
