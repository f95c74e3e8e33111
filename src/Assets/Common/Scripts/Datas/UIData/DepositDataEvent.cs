/*
 * Event channel whose callbacks are dispatched by a DepositAliveType value.
 */
using Common.Event;


namespace Assets.Common.Scripts.Datas.UIData
{
    public class DepositDataEvent : BaseEvent<DepositAliveType>
    {
        public DepositDataEvent()
        {
        }

    }
}
