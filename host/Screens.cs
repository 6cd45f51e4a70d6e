/*
 * The start, continued: the splash scene, the settings screens (account, nickname, head, frame), localized texts and the visual components, in the scenes where their code runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The Title's settings screens: the bind panel and the head container that UIManager opens, the icon and
	/// frame screens in the container, the name, icon and frame screens in the setting panel, all hidden as the scene
	/// starts them, with the children their code reads.</summary>
	static void SettingsScreens(GameObject[] roots)
	{
		Func<Type, GameObject> root = t => Array.Find(roots, go => go.name == t.Name);
		UIManager ui = root(typeof(UIManager)).GetComponent<UIManager>();
		ui.bindPanel = root(typeof(PlayerAccountBind));
		ui.changeHeadPanel = root(typeof(ChangeBtnClick));
		ChangeBtnClick buttons = ui.changeHeadPanel.GetComponent<ChangeBtnClick>();
		buttons.ChangeHead = root(typeof(UIChangeHead));
		buttons.ChangeHeadFrame = root(typeof(UIChangeHeadFrame));
		buttons.ChangeHead.GetComponent<UIChangeHead>().headItemPrefab = Row<HeadItem, HeadInfo>(r => r.headInfoList);
		buttons.ChangeHeadFrame.GetComponent<UIChangeHeadFrame>().headItemPrefab = Row<HeadFrameItem, HeadFrameInfo>(r => r.headInfoList);
		PlayerHead head = root(typeof(PlayerHead)).GetComponent<PlayerHead>();
		head.PlayerHeadFrame = root(typeof(PlayerHeadFrame));
		HeadPreview(head.NewHeadBG, head.HeadNametext, head.Conditiontext);
		PlayerHeadFrame frame = head.PlayerHeadFrame.GetComponent<PlayerHeadFrame>();
		HeadPreview(frame.NewHeadBG, frame.HeadframeNametext, frame.Conditiontext);
		PlayerChangeName name = root(typeof(PlayerChangeName)).GetComponent<PlayerChangeName>();
		name.MainPlane = name.gameObject;
		name.PlayerName.AddComponent<Text>();
		name.NewPlayerName.AddComponent<Text>();
		name.Inputfield.AddComponent<InputField>();
		name.ChangeBackButton.AddComponent<Button>();
		name.SettingBackButton.AddComponent<Button>();
		name.Confirmpanel.SetActive(false);
		foreach (GameObject go in new[] { buttons.ChangeHead, buttons.ChangeHeadFrame })
			go.transform.SetParent(buttons.transform, false);
		foreach (GameObject go in new[] { head.gameObject, frame.gameObject, name.gameObject })
			go.transform.SetParent(ui.settingPanel.transform, false);
		foreach (GameObject go in new[] { ui.bindPanel, ui.changeHeadPanel, ui.settingPanel.gameObject, buttons.ChangeHead, buttons.ChangeHeadFrame, head.gameObject, frame.gameObject, name.gameObject })
			go.SetActive(false);
	}

	/// <summary>A grid row prefab of the icon and frame screens: four cells, hidden until a portrait fills them.</summary>
	static GameObject Row<TRow, TCell>(Func<TRow, List<TCell>> cells) where TRow : Component where TCell : Component
	{
		GameObject row = EngineRunner.CreatePrefab(typeof(TRow).Name, typeof(TRow));
		for (int i = 0; i < 4; i++)
		{
			TCell cell = (TCell)EngineRunner.Placeholder(typeof(TCell), "cell" + i, row);
			cell.gameObject.AddComponent<Image>();
			EngineRunner.FillInspectorFields(cell);
			cell.gameObject.SetActive(false);
			cells(row.GetComponent<TRow>()).Add(cell);
		}
		return row;
	}

	/// <summary>The preview of the PlayerHead screens: an item with its gray-out part, and the name and condition texts.</summary>
	static void HeadPreview(GameObject newHeadBG, params GameObject[] texts)
	{
		EngineRunner.FillInspectorFields(newHeadBG.AddComponent<PlayerHeadGray>());
		newHeadBG.AddComponent<RectTransform>();
		foreach (GameObject text in texts) text.AddComponent<Text>();
	}

	/// <summary>A toggle item of the PlayerHead screens (Prefabs/UI/HeadIcon/HeadIcon, Prefabs/UI/HeadFrame/HeadFrame).</summary>
	static GameObject HeadItemPrefab()
	{
		return EngineRunner.CreatePrefab("HeadItem", typeof(PlayerHeadGray), typeof(Toggle));
	}

	/// <summary>The image of a portrait (Prefabs/UI/HeadIcon/&lt;id&gt;, Prefabs/UI/HeadFrame/&lt;id&gt;).</summary>
	static GameObject PortraitPrefab()
	{
		return EngineRunner.CreatePrefab("Portrait", typeof(Image));
	}

	/// <summary>The login panel's placeholder labels, localized by the scenes' two label components.</summary>
	static void LocalizedLabels(UILogin login)
	{
		login.accountPlaceHolder.gameObject.AddComponent<UGUILocalize>().key = "Please input email";
		typeof(EldaTec.UILocalize).GetField("key", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(login.passwordPlaceHolder.gameObject.AddComponent<EldaTec.UILocalize>(), "At lease 6 characters");
	}
}
