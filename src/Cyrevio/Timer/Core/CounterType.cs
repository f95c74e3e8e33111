namespace Cyrevio.Timer.Core
{
    /// <summary>
    /// Each kind has an explicit value from 0 to 3, so reordering members leaves stored or compared
    /// numbers unchanged.
    /// </summary>
    internal enum CounterType
    {
        /**
         *  Interval 间隔计时器.
         *  功能1: 间隔指定时间后执行指定动作.
         *  功能2: 循环间隔指定时间后执行指定动作.
         *  功能3: 执行完毕后 强引用释放.
         */
        Interval = 0,

        /**
         *  CircleInterval 循环间隔计时器
         *  功能1: 循环间隔指定时间后执行指定动作.
         *  功能2: 执行完毕后 强引用释放.
         */
        CircleInterval = 1,

        /**
         *  CircleComplete 循环完成计时器
         *  功能1: 循环指定次数后执行完毕.
         *  功能2: 每次循环执行一次指定动作.
         *  功能3: 执行完毕后 强引用释放.
         */
        CircleComplete = 2,

        /**
         *  Complete 完成计时器
         *  功能1: 指定时间后执行完毕.
         *  功能2: 执行完毕后 强引用释放.
         */
        Complete = 3
    }
}
