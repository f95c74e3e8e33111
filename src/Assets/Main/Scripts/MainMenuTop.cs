/*
 * Keeps the top-bar widgets in AddObjs in step with this object's visibility: enabling runs
 * Initial then ResetObj on each widget, disabling runs Delect on each, and every pass refreshes
 * the name label from UserData. Nothing runs until settings are loaded.
 */
using static Common.Data.PBDatas;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts
{
    class MainMenuTop : MonoBehaviour
    {


        public BaseTopBarObj[] AddObjs;
        
        
        public Text UserName;

        private bool _bInitialized;

        private void Awake()
        {
            initObjs(true);
        }

        void OnEnable()
        {
            // Awake already sets _bInitialized when settings were loaded, so the first OnEnable
            // after it does not set the widgets up a second time.
            if (!_bInitialized) initObjs(true);
        }

        void OnDisable()
        {
            //只要被遮住了 就刪除object
            initObjs(false);
        }

        void OnDestory()
        {
            //刪除object
            initObjs(false);
        }

        void initObjs(bool flag)
        {
            if (!Engine.Settings.SettingsManager.IsLoaded) return;
            _bInitialized = flag;
            foreach (var baseObj in AddObjs)
            {
	          if (flag)
				{
					baseObj.Initial();
					baseObj.ResetObj();
				}				
				else
					baseObj.Delect();

            }

            this.UserName.text = UserData.NickName;
        }

    }
}
