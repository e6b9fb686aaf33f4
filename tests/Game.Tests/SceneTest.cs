using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the start's own scene in a temporary folder and drives it with the start's commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string folder = Directory.CreateTempSubdirectory("game").FullName;

	protected SceneTest()
	{
		Directory.SetCurrentDirectory(folder);
		GameDataManager.path = Path.Combine(folder, "sd.json");
		Start();
	}

	/// <summary>A start of the app in this folder, as a new process would make it.</summary>
	protected void Start()
	{
		GameManager.bossId = -1;
		GameManager.autoSell = 0;
		GameManager.bgmOn = GameManager.seOn = true;
		Scene.Build();
		Engine.Frame();
	}

	protected static void Run(params string[] lines)
	{
		foreach (var line in lines) Commands.Run(line);
	}

	protected static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => (o.name == name || o.name == name + "(Clone)") && o.activeInHierarchy);
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<Text>().text;
	}

	protected static string Notifications()
	{
		return string.Join("\n", Engine.Objects.Where(o => o.name == "Notification(Clone)").Select(o => o.GetComponentInChildren<Text>().text));
	}

	protected static int Diamonds { get { return StoreInventory.GetItemBalance(DiamondAssets.CURRENCY_ID); } }

	protected static PlayerManager Party { get { return GameManager.playerManager; } }

	public void Dispose()
	{
		Engine.Reset();
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(folder, true);
	}
}
