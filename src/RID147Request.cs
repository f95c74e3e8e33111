/*
 * Sends a shop purchase as [CID, comChipAmount] and keeps both values so the debug reply can fake
 * the cost and the card received.
 */
using Engine.Net;

public class RID147Request : BaseRequestV2
{
    public RID147Request(
        int CID,
        int comChipAmount
        )
    {
        Json rc1820 = new Json();
        rc1820.IsArray = true;
        rc1820[0] = CID;
        rc1820[1] = comChipAmount;
        SingleValue = rc1820;
        _cid = CID;
        _comChipAmount = comChipAmount;
    }

    private int _cid;
    private int _comChipAmount;

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.BuyShopItem; }
    }

    public override Json GetDebugData()
    {
        Json rc1821 = new Json();
        rc1821.IsArray = true;
        rc1821[0] = Rid;
        rc1821[1] = 0;
        // "pay": the hero chips and common chips used up to the hero's chip count; "get": the new
        // hero card under a fresh player id.
        var hero = new Common.Players.PlayerBase(_cid);
        // The fake player id is 900000 plus the number of known player keys, so 42 players give
        // "900042".
        string pid = (900000 + Common.Data.PBDatas.PlayerData.AllPlayers.Keys.Length).ToString();
        Json rc1822 = new Json();
        // The hero chip amount is comChipAmount - HeroChipMax, for example 3 - 10 = -7. The common
        // chips go out as -comChipAmount under the hero's Star.
        rc1822["pay"] = Json.Parse("[[35,[" + _cid + "," + (_comChipAmount - hero.HeroChipMax) + "]],[33,[" + hero.Star + "," + -_comChipAmount + "]]]");
        rc1822["get"] = Json.Parse("[[5,[" + pid + ",[" + _cid + ",1,1,0,0,0,0,0,0,1001]]]]");
        rc1821[2] = rc1822;
        return rc1821;
    }
 }
