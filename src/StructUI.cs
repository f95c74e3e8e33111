/*
 * Generic UI component that holds a data item of type T and optional parameters, and passes
 * refresh and clearing to subclass hooks.
 */
using UnityEngine;
using DG.Tweening;


    public class StructUI<T> : BaseUI
    {
        protected T _info = default(T);
        public T Info
        {
            get
            {
                return _info;
            }
        }

        public object[] Param { get; set; }

        /// <summary>
        /// 设置并初始化UI
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="param"></param>
        public void ResetUI(T Info, object[] param = null)
        {
            // Both values are stored before InitialUIInfo runs, so the hook sees the new data.
            _info = Info;
            Param = param;
			InitialUIInfo();
        }

		protected virtual void InitialUIInfo()
		{ 
		
		}

        /// <summary>
        /// 清空UI
        /// </summary>
        public void Clear()
        {
            // Param keeps its value; only the info is reset before ClearUIInfo.
            _info = default(T);
			ClearUIInfo();
        }

		protected virtual void ClearUIInfo()
		{

		}
    }
