/*
 * Tutorial overlay that pulls highlighted objects above itself and shows one shared GuideMessage
 * with text from the tutorial settings. Create instantiates the panel and runs Init, which hands
 * OnClear to the guide message as its callback. OnClear restores the objects, runs the panel
 * callback and parks the shared message on the current canvas before destroying the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVTeachPanel : BVBaseTeachPanel
    {
        private Action _callback;
        private IList<BVTeachObj> _teachObjs = new List<BVTeachObj>();

        public BVTeachPanel()
        {
        }

        private string[] GetStringSet(int id)
        {
            // The TalkingSet entry holds a list of talk ids, and each id is looked up in
            // StringTalking with its text added in order, so ids 3 and 7 yield two lines.
            Json talkingID = Common.Settings.PBSettingsV3.Tutorial.TalkingSet[id].Msg;
            List<string> returnSet = new List<string>();
            for (int i = 0; i < talkingID.Count; i++)
            {
                returnSet.Add(Common.Settings.PBSettingsV3.Tutorial.StringTalking[talkingID[i].IntValue].Msg);
            }

            return returnSet.ToArray();
        }

        private void Init(int stringSetId, Vector3 guidePos, BVTeachObj[] teachObjs, Action callback)
        {
            _callback = callback;
            foreach (BVTeachObj teachObj in teachObjs)
            {
                teachObj.SetParent(gameObject);
                _teachObjs.Add(teachObj);
            }

            // GuideMsg is static and shared. The first panel creates it with its black background
            // hidden; later panels reset its text and callback and move it under themselves.
            if (BVBaseTeachMsg.GuideMsg == null)
            {
                BVBaseTeachMsg.GuideMsg = GuideMessage.addObject(gameObject, GetStringSet(stringSetId), guidePos, OnClear, false).GetComponent<GuideMessage>();
                BVBaseTeachMsg.GuideMsg.BgBlack.SetActive(false);
            }
            else
            {
                BVBaseTeachMsg.GuideMsg.Reset(GetStringSet(stringSetId), OnClear);
                BVBaseTeachMsg.GuideMsg.transform.SetParent(transform, false);
                BVBaseTeachMsg.GuideMsg.Dialogue.transform.localPosition = guidePos;
                BVBaseTeachMsg.GuideMsg.gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// 添加物件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="stringSetId"></param>
        /// <param name="guidePos"></param>
        /// <param name="teachObjs"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public static GameObject Create(GameObject parent, int stringSetId, Vector3 guidePos, BVTeachObj[] teachObjs, Action callback = null)
        {
            GameObject go = Resources.Load("Battle/Teach/BVTeachPanel", typeof(GameObject)) as GameObject;
            GameObject instance = parent.ExAddChild(go);
            instance.transform.GetComponent<BVTeachPanel>().Init(stringSetId, guidePos, teachObjs, callback);
            return instance;
        }

        public override void OnClear()
        {
            // Objects are restored before Destroy because they sit under this panel and would
            // otherwise be destroyed with it.
            if (_teachObjs.Count > 0)
            {
                //恢復
                foreach (BVTeachObj teachObj in _teachObjs)
                {
                    teachObj.Restore();
                }
                _teachObjs.Clear();
            }

            if (_callback != null)
            {
                _callback();
            }

            // Moving the shared message to the canvas before Destroy keeps it alive for the next
            // panel.
            if (gameObject.GetComponentInChildren<GuideMessage>() != null)
            {
                BVBaseTeachMsg.GuideMsg.transform.SetParent(MainControl.NowCanvas.transform, false);
                BVBaseTeachMsg.GuideMsg.gameObject.SetActive(false);
            }
            Destroy(gameObject);
        }
    }
}
