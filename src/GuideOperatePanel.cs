/*
 * Plays step-by-step operation guides. CreateOperate and CreateLevelUnlock load a steps prefab
 * bundle behind a loading mask, add a GuideOperatePanel under the given parent and pass it the
 * steps and talk rows. Touch is then blocked for 0.5 or 4 seconds. Run collects children step1,
 * step2, … and OnNextStep shows them one at a time, with a GuideMessage whose callback advances to
 * the next step; the panel destroys itself after the last step. ChcekCreateOperate shows a sub
 * page's guide only if the user's guide record does not yet hold it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using Engine;
using Engine.Datas;
using HeavyDutyInspector;
using UnityEngine.UI;

public class GuideOperatePanel : MonoBehaviour
{
	[Comment("背景", CommentType.Info)]
	public GameObject BG;
	[Comment("導引內容", CommentType.Info)]
	public GameObject OperateContent;
	[Comment("禁止點擊遮罩", CommentType.Info)]
	public GameObject DontTouchMask;
	
	private int _currentStep;
	private List<GameObject> _stepList;
	private GuideMessage _msg;
	private List<string[]> _strList;

	/// <summary>
	/// Resets all state before Run; _currentStep starts at -1 so the first OnNextStep shows step
	/// index 0.
	/// </summary>
	public void SetData(GameObject steps, List<string[]> strList)
	{
		_currentStep = -1;
		_stepList = new List<GameObject>();
		_msg = null;
		_strList = strList;
							
		Run(steps);
	}

	void Run(GameObject steps)
	{
		var step = GameObjectExtension.ExAddChild(OperateContent, steps);
		
		// Step names are numbered from 1 and must have no gaps; step1, step2, step4 yields only
		// two steps.
		var i = 1;
		while (true)
		{
			var stepObj = step.transform.FindChild("step" + i);
			if (stepObj != null)
			{
				stepObj.gameObject.SetActive(false);
				_stepList.Add(stepObj.gameObject);
				++i;
			}
			else
			{
				break;
			}
		}

		OnNextStep();
	}

	/// <summary>
	/// Hides the current step and shows the next one, with the background on only if that step has
	/// children. With no steps at all, the first call closes the panel.
	/// </summary>
	void OnNextStep()
	{
		var newStep = _currentStep + 1;
		if (newStep < _stepList.Count)
		{
			if (_currentStep < _stepList.Count && _currentStep >= 0)
			{
				_stepList[_currentStep].SetActive(false);
			}

			if (newStep < _stepList.Count && newStep >= 0)
			{
				if (_stepList[newStep].transform.childCount == 0)
				{
					BG.SetActive(false);
				}
				else
				{
					BG.SetActive(true);
				}

				_stepList[newStep].SetActive(true);
			}

			_currentStep = newStep;

			if (_msg == null)
			{
				// The first step creates the message with OnNextStep as its callback; later steps
				// reuse the same message through Reset.
				_msg = GuideMessage.addObject(OperateContent, GetTalks(_currentStep), Vector3.zero, OnNextStep, false).GetComponent<GuideMessage>();
				_msg.BgBlack.SetActive(false);
			}
			else
			{
				_msg.Reset(GetTalks(_currentStep), OnNextStep);
			}
		}
		else
		{
			Close();
		}
	}

	#region 關閉

	public void Close()
	{
		Destroy(this.gameObject);
	}
	#endregion

	/// <summary>
	/// Returns the talk row for a step index, or null when there are fewer rows than steps.
	/// </summary>
	string[] GetTalks(int step)
	{
		if (_strList.Count > step)
		{
			return _strList[step];
		}
		return null;
	}

	public static IEnumerator CreateLevelUnlock(GameObject parent, int id)
	{
		if (PBSettingsV3.Level.LevelUnlock.ContainsRow(id))
		{
			var row = PBSettingsV3.Level.LevelUnlock[id] as Common.Settings.TablesV3.LevelTable.LevelUnlockTable.Row;
			MainControl.Instance.ShowLoadingResMask();
			var fileName = "Unlock" + row.Id;
			var req = new GameObjBundleRequest(string.Format("prefabs/LevelUnlock/{0}", fileName), row.FileVersion, fileName);
			req.StorageType = StorageType.Not;
			req.IsAsyncRes = true;
			yield return CoroutineV2.StartCoroutine(DatasManager.Load(req));
			MainControl.Instance.HideLoadingResMask();

			if (req.MainData != null)
			{
				var obj = Resources.Load("GuideBook/Prefab/GuideOperatePanel", typeof(GameObject)) as GameObject;
				var operate = parent.ExAddChild(obj).GetComponent<GuideOperatePanel>();
				
				var steps = req.MainData as GameObject;

				// Includes inactive images, and gives each image that has a material a new
				// Material built from the shader found by that material's shader name.
				foreach (var img in steps.GetComponentsInChildren<Image>(true))
				{
					if (img.material != null)
					{
						img.material = new Material(Shader.Find(img.material.shader.name));
					}				
				}
				operate.SetData(steps, row.GetTalks());
				operate.DontTouchMask.SetActive(true);
				yield return new WaitForSeconds(4);
				operate.DontTouchMask.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The record is set before loading starts, so the guide is not offered again even if the
	/// bundle fails to load.
	/// </summary>
	public static void ChcekCreateOperate(GameObject parent, GuideBook.SubPageType subPageType)
	{
		if (PBSettingsV3.GuideBook.OperatingImg.ContainsRow((int)subPageType) && !PBDatas.UserData.IsInGuideRecord(subPageType))
		{
			PBDatas.UserData.SetGuideRecord(subPageType);
			CoroutineV2.Single(CreateOperate(parent, subPageType)).Start();
		}
	}

	public static IEnumerator CreateOperate(GameObject parent, GuideBook.SubPageType subPageType)
	{
		if (PBSettingsV3.GuideBook.OperatingImg.ContainsRow((int)subPageType))
		{                
			var row = PBSettingsV3.GuideBook.OperatingImg[(int)subPageType] as Common.Settings.TablesV3.GuideBookTable.OperatingImgTable.Row;
			MainControl.Instance.ShowLoadingResMask();
			var fileName = "Operating" + row.FileId;
			var req = new GameObjBundleRequest(string.Format("prefabs/GuideBook/{0}", fileName), row.FileVersion, fileName);
			req.StorageType = StorageType.Not;
			req.IsAsyncRes = true;
			yield return CoroutineV2.StartCoroutine(DatasManager.Load(req));
			MainControl.Instance.HideLoadingResMask();

			if (req.MainData != null)
			{
				var obj = Resources.Load("GuideBook/Prefab/GuideOperatePanel", typeof(GameObject)) as GameObject;
				var operate = parent.ExAddChild(obj).GetComponent<GuideOperatePanel>();
				
				operate.SetData(req.MainData as GameObject, row.GetTalks());
				operate.DontTouchMask.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				operate.DontTouchMask.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Opens the guide book for edit-team and city sub pages; world and battle sub pages, and any
	/// unlisted value, do nothing.
	/// </summary>
	static void ShowGuidBook(GuideBook.SubPageType subPageType)
	{
		switch (subPageType)
		{
			case GuideBook.SubPageType.EditTeam:
			case GuideBook.SubPageType.Enhance:
			case GuideBook.SubPageType.Grant:
			case GuideBook.SubPageType.Evolution:
			case GuideBook.SubPageType.Awake:
			case GuideBook.SubPageType.Tech:
			case GuideBook.SubPageType.BigCard:
				GuideBook.GuideBookController.Show(GuideBook.MainPageType.EDIT_TEAM, subPageType);
				break;
			case GuideBook.SubPageType.Office:
			case GuideBook.SubPageType.HeroExchange:
			case GuideBook.SubPageType.TimeLine:
				GuideBook.GuideBookController.Show(GuideBook.MainPageType.CITY, subPageType);
				break;
			case GuideBook.SubPageType.Area:
			case GuideBook.SubPageType.JigsawType:
				break;

			case GuideBook.SubPageType.Battle_Competitor:
			case GuideBook.SubPageType.Battle_Self:
			case GuideBook.SubPageType.Battle_Skill:
				break;
		}
	}
}
