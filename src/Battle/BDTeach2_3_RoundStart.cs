/*
 * Adds nothing to BDState_RoundStart, so it behaves exactly like that state.
 */
namespace Battle
{
    public class BDTeach2_3_RoundStart : BDState_RoundStart
    {
    }
}
