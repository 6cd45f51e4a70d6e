/*
 * The start, continued: the Title screen's start states and objects, its prefabs (preview models, list cells) and the preview model's clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
	/// <summary>The launcher's message box starts with its spinner, message, OK dialog and gold popup background hidden.</summary>
	static void TitleBoxStart(UIMessageBox box)
	{
		foreach (GameObject go in new[] { box.loadingObj, box.messageObj, box.okDialog, box.getGoldBGCanvas }) go.SetActive(false);
	}

	/// <summary>The Title scene's start states and the objects no field leads to: the screens but the main one hidden (UIManager
	/// opens them), the task screen holding its daily tab (shown), achievement tab and award overlay (hidden), the daily
	/// tab's chest icons with their hidden reward tips, the region picker on the main screen, the gold change indicator
	/// by the gold label and the room's seats.</summary>
	static void TitleStart(Func<Type, GameObject> root)
	{
		foreach (Type t in new[] { typeof(UILobby), typeof(UIRoomNew), typeof(UIStore), typeof(UIStoreDialog), typeof(UIRank), typeof(TaskPanel) })
			root(t).SetActive(false);
		TaskPanel task = root(typeof(TaskPanel)).GetComponent<TaskPanel>();
		task.dayToDayPanel.transform.SetParent(task.transform, false);
		task.taskAwardPanel.transform.SetParent(task.transform, false);
		task.achievementPanel.SetActive(false);
		task.taskAwardPanel.SetActive(false);
		Child<EvroLio.ActiveBox>(task.dayToDayPanel).award1Des.SetActive(false);
		Child<EvroLio.Active2Box>(task.dayToDayPanel).award2Des.SetActive(false);
		Child<EvroLio.Active3Box>(task.dayToDayPanel).award3Des.SetActive(false);
		Child<EvroLio.Active4Box>(task.dayToDayPanel).award4Des.SetActive(false);
		Child<ServerSelection>(root(typeof(UITitle)).GetComponent<UITitle>().mainRoot);
		Child<UIPlayerPropChange>(root(typeof(UIManager))).propChangeNum.gameObject.AddComponent<TweenAlpha>();
		for (int i = 0; i < 20; i++) Child<UIRoomLoading>(root(typeof(UIRoomNew)).GetComponent<UIRoomNew>().scrollRect); // a Photon room's 20 seats
	}

	/// <summary>A child object of parent carrying T, its inspector fields filled.</summary>
	static T Child<T>(GameObject parent) where T : Component
	{
		T c = (T)EngineRunner.Placeholder(typeof(T), typeof(T).Name, parent);
		EngineRunner.FillInspectorFields(c);
		return c;
	}

	/// <summary>A preview model (Prefabs/Role/PreviewMan, PreviewWoman): PlayerPreview with the Animator on its own object,
	/// so that the clip's EventActionOver reaches it, and the left hand.</summary>
	static GameObject PreviewModel(string name)
	{
		GameObject go = EngineRunner.CreatePrefab(name, typeof(Animator));
		PlayerPreview preview = go.AddComponent<PlayerPreview>();
		preview.animator = go.GetComponent<Animator>();
		EngineRunner.FillInspectorFields(preview);
		return go;
	}

	/// <summary>The preview model's clips: the action of state 1 (2 s) ends with EventActionOver, back to idle.</summary>
	static readonly Dictionary<string, AnimationEvent[]> PreviewClips = new Dictionary<string, AnimationEvent[]>
	{
		{ "state=1", new[] { new AnimationEvent { time = 2f, functionName = "EventActionOver" } } },
	};
}
