/*
 * UI data base class that, once AppInit runs, logs app pause and restore through virtual hooks
 * that subclasses can override. The reset and clear methods are empty virtuals.
 */
using UnityEngine;

namespace Assets.Common.Scripts.Datas
{
    public class BaseUIData
    {

        public BaseUIData()
        {
        }

        public void AppInit()
        {
            // Each AppInit call subscribes again, so repeated calls make every pause and restore
            // log more than once.
            ApplicationEx.OnAppPause += WhenAppPasue;
            ApplicationEx.OnAppRestore += WhenAppRestore;
        }

        protected virtual void WhenAppPasue()
        {
            DebugEx.Log("Main APP Pasue");
        }

        protected virtual void WhenAppRestore()
        {
            DebugEx.Log("Main APP Restore");
        }

        public virtual void reset()
        {
        }

        public virtual void clear()
        {
        }
    }
}
