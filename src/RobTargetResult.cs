/// <summary>
/// RID158 (鎖定/放棄對手) failure statuses. MOREMAXTIME is status 13 as in the RID154 reply
/// (both show string 1774); the other two follow the RID154 statuses 11 to 19.
/// </summary>
public enum RobTargetResult
{
    MOREMAXTIME = 13,
    LOCK_FAIL = 20,
    FIND_BROCKEN = 21,
}
