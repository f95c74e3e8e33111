/*
 * Carries one damage amount together with the attacking attribute, the attribute relation, a
 * critical flag and the movement style of its floating tip. The first constructor sets all of
 * these. The second takes only an amount and fills in the Nil attribute, the Normal relation and
 * no critical.
 */
namespace Battle
{
    public class HurtStruct
    {
        /// <summary>
        /// The tip style is read-only from outside and can be set only through a constructor; both
        /// constructors default it to MoveUp01.
        /// </summary>
        private TipMoveType _hurtTipMoveType = TipMoveType.MoveUp01;
        public HurtStruct(int hurt, PlayerAttribute attackAttribute, Battle.Data.RelationType attributeRelation, bool isCritical, TipMoveType tipMoveType = TipMoveType.MoveUp01)
        {
            Hurt = hurt;
            AttackAttribute = attackAttribute;
            AttributeRelation = attributeRelation;
            IsCritical = isCritical;
            _hurtTipMoveType = tipMoveType;
        }
        public HurtStruct(int hurt, TipMoveType tipMoveType = TipMoveType.MoveUp01)
        {
            Hurt = hurt;
            AttackAttribute = PlayerAttribute.Nil;
            AttributeRelation = Battle.Data.RelationType.Normal;
            IsCritical = false;
            _hurtTipMoveType = tipMoveType;
        }
        public int Hurt { get; set; }
        public PlayerAttribute AttackAttribute { get; set; }
        public Battle.Data.RelationType AttributeRelation { get; set; }
        public bool IsCritical { get; set; }

        public TipMoveType HurtTipMoveType
        {
            get { return _hurtTipMoveType; }
        }
    }
}
