/*
 * Rebuilds the whole scene from nothing. It resets the engine, makes the inactive Prefabs holder,
 * and creates prefabs for effects, notifications, the game and sound managers and the menus; then
 * it creates inactive roots with their controllers, children and tap wiring. The roots are
 * activated only at the end, in a fixed order, so no Awake runs before every cross-reference is in
 * place. The helpers, which Menus also uses, make children, labels, buttons and toggles with
 * persistent listeners. Load fills data-table fields from JSON resources and caches one object per
 * table type, while Fill gives every still-null UI or GameObject field a blank child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what Unity's scene and prefabs held (see shared/scene.md): the objects the scripts
/// look up, are handed or are called by, with their names, tags and wiring. Prefabs sit under one
/// inactive holder, so they are never updated or found, only cloned.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Everything under this holder is inactive in hierarchy, so Find, updates and
	/// GetComponentsInChildren skip it. Instantiate copies activeSelf, which is true, and gives the
	/// clone no parent, so clones start active.
	/// </summary>
	static GameObject prefabs;

	/// <summary>Fields left unset get a blank child named after them; these start hidden.</summary>
	static readonly string[] hiddenAtFirst = { "skillPanel", "inPt", "cleared", "currentPlaceBackground", "activeSkill", "hidePlayerSelectPanel", "trophyContentPanel", "equippedPlayer", "equipped" };

	public static void Build()
	{
		// Earlier objects are marked destroyed, so references kept from a previous build compare
		// equal to null.
		Engine.Reset();
		prefabs = new GameObject("Prefabs");
		// The holder is deactivated before any child is added, so nothing under it ever wakes.
		prefabs.SetActive(false);

		var damageText = Prefab("DamageText");
		damageText.AddComponent<Text>();
		damageText.AddComponent<DamagePanel>();
		var attackedEffect = Prefab("AttackedEffect");
		attackedEffect.AddComponent<AttackedEffect>();
		var persona = Prefab("Persona", "CharacterPersona");
		persona.AddComponent<Animator>();
		var characterPersona = persona.AddComponent<CharacterPersona>();
		characterPersona.damagedText = damageText;
		characterPersona.attackedEffect = attackedEffect;
		characterPersona.evadeEffect = Effect("EvadeEffect");
		characterPersona.guardEffect = Effect("GuardEffect");
		Fill(characterPersona);

		var notification = Prefab("Notification");
		Label(notification);
		notification.AddComponent<Animator>();
		notification.AddComponent<NotificationPanel>();
		var trophyPanel = Prefab("TrophyPanel");
		Label(trophyPanel);
		trophyPanel.AddComponent<NotificationPanel>();

		var gameManager = Prefab("GameManager");
		// Every manager and database sits on the one GameManager prefab, and Load fills its table
		// fields. When the prefab is cloned, the copy points at the same cached table objects.
		foreach (var type in new[] { typeof(GameManager), typeof(PlayerManager), typeof(PlayerDatabase), typeof(PlaceDatabase), typeof(EquipManager),
			typeof(SkillDatabase), typeof(EquipEffectDatabase), typeof(SkillLevelDatabase), typeof(TrophyManager), typeof(RebirthManager), typeof(Timer), typeof(LevelDatabase) })
		{
			Load(gameManager.AddComponent(type));
		}
		var soundManagerObject = Prefab("SoundManager");
		var soundManager = soundManagerObject.AddComponent<SoundManager>();
		// Each clip array holds a single clip.
		soundManager.attacks = new[] { new AudioClip() };
		soundManager.evades = new[] { new AudioClip() };
		soundManager.guards = new[] { new AudioClip() };
		soundManager.tapButton = new AudioClip();
		// The alert field is reached through reflection, which also finds non-public fields.
		Set(soundManager, "alert", new AudioClip());
		soundManagerObject.AddComponent<AudioSource>();

		// The menus are built only after the holder exists and the tables above have been cached.
		var menus = Menus.Build();

		var battleCanvas = Root("BattleCanvas");
		var battleCtrl = battleCanvas.AddComponent<BattleCtrl>();
		Load(battleCanvas.AddComponent<EquipDatabase>());
		var houchiResult = battleCanvas.AddComponent<HouchiResult>();
		var battleLogManager = battleCanvas.AddComponent<BattleLogManager>();
		battleCtrl.playerFormations = Enumerable.Range(0, 9).Select(i => Child("PlayerFormation" + i, battleCanvas)).ToList();
		battleCtrl.enemyFormations = Enumerable.Range(0, 9).Select(i => Child("EnemyFormation" + i, battleCanvas)).ToList();
		battleCtrl.personaPrefab = persona;
		battleCtrl.houchiResult = Child("HouchiResultPanel", battleCanvas);
		// With a parent given, HouchiResult's blank children go under HouchiResultPanel instead of
		// the canvas.
		Fill(houchiResult, battleCtrl.houchiResult);
		battleLogManager.log = Child("LogText", battleCanvas).AddComponent<Text>();
		var battleScene = Child("BattleScene", battleCanvas);
		battleCtrl.battleSceneAnim = battleScene.AddComponent<Animator>();
		Fill(battleScene.AddComponent<BattleScene>());
		Fill(battleCtrl);

		var commonCanvas = Root("CommonCanvas");
		var commonCtrl = commonCanvas.AddComponent<CommonCtrl>();
		commonCtrl.notificationPrefab = notification;
		commonCtrl.trophyPanelPrefab = trophyPanel;
		commonCtrl.confirmPanel = Child("ConfirmPanel", commonCanvas);
		var confirm = commonCtrl.confirmPanel.AddComponent<CommonConfirmPanel>();
		confirm.description = Child("description", commonCtrl.confirmPanel).AddComponent<Text>();
		confirm.OKButton = Child("OKButton", commonCtrl.confirmPanel).AddComponent<Button>();
		Fill(commonCtrl);
		var menuGroup = Child("MenuToggleGroup", commonCanvas).AddComponent<ToggleGroup>();
		// All six menu toggles share one group, so turning one on turns the others off.
		foreach (var menu in new[] { "BattleMenu", "StatusMenu", "ItemMenu", "SkillMenu", "FormationMenu", "MiscMenu" })
		{
			var menuToggle = Child(menu, commonCanvas);
			// The key comes from the name: "SkillMenu" gives "menu_skill".
			Label(menuToggle).gameObject.AddComponent<Localizer>().key = "menu_" + menu.Replace("Menu", "").ToLower();
			var script = menuToggle.AddComponent<MenuScript>();
			script.commonCtrl = commonCtrl;
			if (menu == "BattleMenu")
			{
				// The battle toggle starts on and calls TapBattleMenu with no argument; the other
				// toggles pass their menu prefab to TapOtherMenu.
				Toggle(menuToggle, script, "TapBattleMenu", null, menuGroup, true);
			}
			else
			{
				Toggle(menuToggle, script, "TapOtherMenu", menus[menu], menuGroup);
			}
		}

		var placeChangerObject = Root("PlaceChanger");
		var placeChanger = placeChangerObject.AddComponent<PlaceChanger>();
		placeChanger.mapSelectButtonPrefab = MapButton("MapSelectButton", "SelectMap", true);
		placeChanger.zoneSelectButtonPrefab = MapButton("ZoneSelectButton", "SelectZone", false);
		Fill(placeChanger);

		var debugPanel = Root("DebugPanel");
		Fill(debugPanel.AddComponent<DebugCtrl>());

		var bootstrapObject = Root("Bootstrap");
		var bootstrap = bootstrapObject.AddComponent<Bootstrap>();
		bootstrap.gameManagerPrefab = gameManager;
		bootstrap.soundManagerPrefab = soundManagerObject;
		// popupTutorial is the blank child that Fill(commonCtrl) made, hidden from the start
		// because of its prefix.
		bootstrap.DisableGO = new List<GameObject> { commonCtrl.popupTutorial, battleCtrl.houchiResult, commonCtrl.confirmPanel, placeChangerObject };

		// Awake runs root by root in this order, so Bootstrap's components wake last, after all
		// the other roots.
		foreach (var root in new[] { battleCanvas, commonCanvas, placeChangerObject, debugPanel, bootstrapObject })
		{
			root.SetActive(true);
		}
	}

	public static bool IsPrefab(GameObject go)
	{
		// Climbs to the topmost ancestor. The result is true for the holder itself and anything
		// under it.
		var t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject == prefabs;
	}

	static GameObject MapButton(string name, string click, bool withBoss)
	{
		var button = Prefab(name, "MapSelectButton");
		var mapSelect = button.AddComponent<MapSelectButton>();
		OnClick(button, mapSelect, click);
		mapSelect.zoneImage = new List<Image> { Child("zoneImage", button).AddComponent<Image>() };
		Fill(mapSelect);
		if (withBoss)
		{
			OnClick(Child("BossButton", button), button.AddComponent<BossButton>(), "ClickBossButton");
		}
		return button;
	}

	static GameObject Effect(string name)
	{
		var effect = Prefab(name);
		effect.AddComponent<Animator>();
		effect.AddComponent<DestroyMe>();
		return effect;
	}

	internal static GameObject Root(string name)
	{
		// A root starts inactive, so components added to it do not run Awake until Build activates
		// it.
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	internal static GameObject Prefab(string name, string tag = null)
	{
		var go = Child(name, prefabs);
		if (tag != null) go.tag = tag;
		return go;
	}

	internal static GameObject Child(string name, GameObject parent)
	{
		var go = new GameObject(name);
		// The new object is parented before any component is added, so under an inactive parent
		// nothing wakes yet.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>A Text child placed first, which GetComponentInChildren&lt;Text&gt;() finds.</summary>
	internal static Text Label(GameObject go)
	{
		return Child("Label", go).AddComponent<Text>();
	}

	internal static Button OnClick(GameObject go, Component target, string method, object argument = null)
	{
		var button = go.AddComponent<Button>();
		Listen(button.onClick, target, method, argument);
		return button;
	}

	internal static Toggle Toggle(GameObject go, Component target, string method, object argument = null, ToggleGroup group = null, bool isOn = false)
	{
		var toggle = go.AddComponent<Toggle>();
		// isOn is set before the listener is added, so setting it here calls nothing.
		toggle.isOn = isOn;
		toggle.group = group;
		Listen(toggle.onValueChanged, target, method, argument);
		return toggle;
	}

	static void Listen(UnityEventBase e, Component target, string method, object argument)
	{
		// A null argument means a listener with no parameter, so a constant null can never be
		// passed.
		if (argument == null) e.AddPersistentListener(target, method);
		else e.AddPersistentListener(target, method, argument);
	}

	internal static void Set(object target, string field, object value)
	{
		// A misspelt field name gives null from GetField, and then a NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// Static and never cleared, so tables loaded in one Build are reused by later Builds and
	/// shared by every component.
	/// </summary>
	static readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

	/// <summary>Sets each [SerializeField] table from src/Resources/Data, as Unity's serializer would.</summary>
	internal static void Load(Component c)
	{
		foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
		{
			// Only fields whose type derives from ScriptableObject are filled, each from Data/
			// plus the type's name. A missing file makes Resources.Load return null, so reading
			// .text throws.
			if (!typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) continue;
			if (!tables.TryGetValue(f.FieldType, out var table))
			{
				tables[f.FieldType] = table = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/" + f.FieldType.Name).text, f.FieldType);
			}
			f.SetValue(c, table);
		}
	}

	internal static T Table<T>() where T : ScriptableObject
	{
		// Throws KeyNotFoundException if no Load has cached T.
		return (T)tables[typeof(T)];
	}

	/// <summary>Gives every unset UI or object field a blank child of its type, named after the field.</summary>
	internal static void Fill(Component c, GameObject parent = null)
	{
		parent = parent ?? c.gameObject;
		// Walks from the component's own class up to, but not including, MonoBehaviour.
		// DeclaredOnly shows each level's fields once, private ones included; a component that is
		// not a MonoBehaviour would walk past object and fail.
		for (var type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Skips fields that are neither public nor marked SerializeField, fields marked
				// HideInInspector, and fields already set.
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null) continue;
				// Only GameObject fields and Behaviour types from UnityEngine namespaces, such as
				// Text or Button, are filled. Fields typed as the game's own scripts stay null.
				if (f.FieldType != typeof(GameObject) && !(typeof(Behaviour).IsAssignableFrom(f.FieldType) && (f.FieldType.Namespace ?? "").StartsWith("UnityEngine"))) continue;
				var child = Child(f.Name, parent);
				f.SetValue(c, f.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(f.FieldType));
				// Children named in hiddenAtFirst or starting with "popup" start inactive, for
				// example popupTutorial.
				if (hiddenAtFirst.Contains(f.Name) || f.Name.StartsWith("popup")) child.SetActive(false);
			}
		}
	}
}
