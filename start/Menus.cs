/*
 * Builds the inactive templates for the five menus that the menu toggles open. Each menu gets its
 * controller component, the child prefabs that controller clones, its toggle groups, and
 * persistent listeners that call named methods when tapped. Everything is made with Scene's
 * helpers, so it sits under the inactive Prefabs holder and comes alive only when cloned. In each
 * builder, Fill runs after the explicit fields are set, so it adds blank children only for fields
 * that are still null. Build needs Scene.Build to have made the holder first, and it returns the
 * menus keyed by the names that Scene's menu toggles look up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

/// <summary>
/// The menu prefabs that the menu toggles open, and the prefabs the menus instantiate
/// (see shared/scene.md).
/// </summary>
public static class Menus
{
	public static Dictionary<string, GameObject> Build()
	{
		// One SkillIconToggle prefab is shared by the status menu and the hire panel of the
		// formation menu.
		var skillIconToggle = Prefab("SkillIconToggle", "Temporary");
		Fill(skillIconToggle.AddComponent<SkillIconToggle>());
		Toggle(skillIconToggle, skillIconToggle.GetComponent<SkillIconToggle>(), "Tapped");

		return new Dictionary<string, GameObject>
		{
			{ "StatusMenu", StatusMenu(skillIconToggle) },
			{ "ItemMenu", ItemMenu() },
			{ "SkillMenu", SkillMenu() },
			{ "FormationMenu", FormationMenu(skillIconToggle) },
			{ "MiscMenu", MiscMenu() },
		};
	}

	static GameObject StatusMenu(GameObject skillIconToggle)
	{
		var characterToggle = Prefab("CharacterToggle", "CharacterToggle");
		var playerButton = characterToggle.AddComponent<PlayerButton>();
		// Tapping a character toggle calls PlayerButton.Click with no argument.
		Toggle(characterToggle, playerButton, "Click");
		Fill(playerButton);

		var menu = Prefab("StatusMenu");
		var status = menu.AddComponent<StatusCtrl>();
		status.characterTogglePrefab = characterToggle;
		status.skillIconTogglePrefab = skillIconToggle;
		status.toggleGroup = Child("toggleGroup", menu).AddComponent<ToggleGroup>();
		status.skillIconToggleParent = Child("skillIconToggleParent", menu);
		status.skillIconToggleParent.AddComponent<ToggleGroup>();
		status.popupEquipPanel = Child("EquipPopup", menu);
		// The equip popup gets its own DisplayItemManager, built with new item and effect toggle
		// prefabs that are separate from the item menu's.
		status.displayItemManager = ItemManager(status.popupEquipPanel);
		Fill(status);
		return menu;
	}

	static GameObject ItemMenu()
	{
		var menu = Prefab("ItemMenu");
		menu.AddComponent<ItemCtrl>().itemManager = ItemManager(menu);
		return menu;
	}

	static DisplayItemManager ItemManager(GameObject go)
	{
		var itemToggle = Prefab("ItemToggle", "ItemToggle");
		var itemScript = itemToggle.AddComponent<ItemToggleScript>();
		Toggle(itemToggle, itemScript, "Display");
		// Makes four children all named "background". They start hidden, and Fill leaves the list
		// alone because it is already set.
		itemScript.background = Enumerable.Range(0, 4).Select(i => Child("background", itemToggle)).ToList();
		itemScript.background.ForEach(b => b.SetActive(false));
		Fill(itemScript);

		var effectToggle = Prefab("EffectToggle", "EquipEffectToggle");
		var effectScript = effectToggle.AddComponent<EquipEffectToggle>();
		Toggle(effectToggle, effectScript, "Tapped");
		Fill(effectScript);

		var items = go.AddComponent<DisplayItemManager>();
		items.itemTogglePrefab = itemToggle;
		// The same template is assigned to both fields.
		items.ItemToggle = itemToggle;
		items.effectTogglePrefab = effectToggle;
		items.toggleGroup = Child("toggleGroup", go).AddComponent<ToggleGroup>();
		items.effectToggleParent = Child("effectToggleParent", go);
		items.effectToggleParent.AddComponent<ToggleGroup>();
		items.multiSelectModeToggle = Toggle(Child("multiSelectModeToggle", go), items, "ToggleMultiSelectMode");
		Fill(items);
		return items;
	}

	static GameObject SkillMenu()
	{
		var menu = Prefab("SkillMenu");
		var skill = menu.AddComponent<SkillCtrl>();
		// Load caches the skill tables by type. Table below throws KeyNotFoundException unless
		// some Load has already cached Entity_ActiveSkill and Entity_PassiveSkill.
		Load(menu.AddComponent<SkillDatabase>());
		skill.levelupButton = Child("levelupButton", menu).AddComponent<Button>();
		Label(skill.levelupButton.gameObject);
		Fill(skill);
		var group = Child("skillToggleGroup", menu).AddComponent<ToggleGroup>();
		// One toggle is made per table row, in table order.
		var active = Table<Entity_ActiveSkill>().param.Select(p => p.id);
		var passive = Table<Entity_PassiveSkill>().param.Select(p => p.id);
		// Active ids come first, then passive ones, each paired with true or false; the unnamed
		// second tuple element is read as Item2. These toggles are direct children of the menu and
		// share one group.
		foreach (var row in active.Select(id => (id, true)).Concat(passive.Select(id => (id, false))))
		{
			var toggleObject = Child("SkillToggle", menu);
			var skillToggle = toggleObject.AddComponent<SkillToggle>();
			skillToggle.skillId = row.id;
			skillToggle.isActiveSkill = row.Item2;
			Toggle(toggleObject, skillToggle, "Click", null, group);
			Fill(skillToggle);
		}
		return menu;
	}

	static GameObject FormationMenu(GameObject skillIconToggle)
	{
		var playerListToggle = Prefab("PlayerListToggle", "Temporary");
		Label(playerListToggle);
		var playerListScript = playerListToggle.AddComponent<PlayerListToggleScript>();
		OnClick(playerListToggle, playerListScript, "Click");
		Fill(playerListScript);

		var mercenaryToggle = Prefab("MercenaryToggle", "MercenaryToggle");
		Label(mercenaryToggle);
		var mercenaryScript = mercenaryToggle.AddComponent<MercenaryToggle>();
		Toggle(mercenaryToggle, mercenaryScript, "Click");
		Fill(mercenaryScript);

		var menu = Prefab("FormationMenu");
		var formation = menu.AddComponent<FormationCtrl>();
		formation.formationPanels = new List<GameObject>();
		// Makes nine formation panels, each tagged FormationPanelButton and each with an image
		// child.
		for (int i = 0; i < 9; i++)
		{
			var panel = Child("FormationButton", menu);
			panel.tag = "FormationPanelButton";
			var button = panel.AddComponent<FormationButton>();
			button.characterImage = Child("characterImage", panel);
			button.characterImage.AddComponent<Image>();
			// i is boxed when the listener is stored, so panel 3 always calls ClickFormation(3),
			// not the loop's final value.
			OnClick(panel, formation, "ClickFormation", i);
			formation.formationPanels.Add(panel);
		}
		formation.playerListTogglePrefab = playerListToggle;
		formation.popupHirePanel = Child("HirePanel", menu);
		var hire = formation.popupHirePanel.AddComponent<HireManager>();
		hire.mercenaryTogglePrefab = mercenaryToggle;
		hire.mercenaryToggleGroup = Child("mercenaryToggleGroup", formation.popupHirePanel).AddComponent<ToggleGroup>();
		hire.skillIconPrefab = skillIconToggle;
		hire.skillIconParent = Child("skillIconParent", formation.popupHirePanel);
		hire.skillIconParent.AddComponent<ToggleGroup>();
		Fill(hire);
		// Fill on the controller comes last, so the fields set above keep their values.
		Fill(formation);
		return menu;
	}

	static GameObject MiscMenu()
	{
		var purchaseType = Prefab("PurchaseType");
		var purchase = purchaseType.AddComponent<PurchaseType>();
		Fill(purchase);
		OnClick(Child("PurchaseButton", purchaseType), purchase, "Clicked");

		var trophyContent = Prefab("TrophyContent");
		Fill(trophyContent.AddComponent<TrophyDisplay>());

		var menu = Prefab("MiscMenu");
		var misc = menu.AddComponent<MiscCtrl>();
		var languages = Child("languageGroup", menu).AddComponent<ToggleGroup>();
		// The two language toggles share a group and pass "en" or "jp" to ChangeLanguage; neither
		// starts on.
		misc.EnToggle = Toggle(Child("EnToggle", menu), misc, "ChangeLanguage", "en", languages);
		misc.JpToggle = Toggle(Child("JpToggle", menu), misc, "ChangeLanguage", "jp", languages);
		misc.NormalAutoSellToggle = Toggle(Child("NormalAutoSellToggle", menu), misc, "AutoSellToggleON");
		misc.purchaseTypePrefab = purchaseType;
		misc.trophyContentPrefab = trophyContent;
		var rebirthTypes = Child("rebirthTypeGroup", menu).AddComponent<ToggleGroup>();
		// The three rebirth toggles pass 0, 1 and 2 to SetRebirthType; only the first is kept in a
		// field.
		misc.defaultRebirthToggle = Toggle(Child("DropRebirthToggle", menu), misc, "SetRebirthType", 0, rebirthTypes);
		Toggle(Child("ExpRebirthToggle", menu), misc, "SetRebirthType", 1, rebirthTypes);
		Toggle(Child("MoneyRebirthToggle", menu), misc, "SetRebirthType", 2, rebirthTypes);
		Fill(misc);
		return menu;
	}
}
