/*
 * Runs the hiring screen. InitMercenary lists one toggle per mercenary that is not yet hired and
 * whose AppearedLevel the player has reached. Choosing one calls DisplayMercenaryInfo, which shows
 * ranks and skill icons and stores the selection and its cost. ClickHire asks for confirmation,
 * and OK calls Hire, which checks for duplicates, level and money before adding the player and
 * refreshing the list. Hire depends on DisplayMercenaryInfo having stored a selection first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class HireManager : MonoBehaviour
{
    public GameObject mercenaryTogglePrefab;
    public GameObject mercenalyListZone;
    public ToggleGroup mercenaryToggleGroup;
    public Button hireButton;

    public Text hpTxt;
    public Text atkTxt;
    public Text defTxt;
    public Text raceTxt;
    public Text nameTxt;
    public Image mercenaryImage;
    public GameObject skillIconPrefab;
    public GameObject skillIconParent;
    public Text skillIconDescription;

    /// <summary>
    /// Set by DisplayMercenaryInfo and read by ClickHire and Hire. Both stay set after a hire.
    /// </summary>
    private Player selectedMercenary;
    private int selectedSpentMoney;

    // Use this for initialization
    public void Initialize ()
    {
        SoundManager.instance.TapButton();
    }

    public void InitMercenary()
    {
        var mercenaryToggleObjeccts = GameObject.FindGameObjectsWithTag("MercenaryToggle");
        foreach (var mercenaryToggleObje in mercenaryToggleObjeccts)
        {
            Destroy(mercenaryToggleObje);
        }

        // Each pair's Value is passed to the mercenary toggle along with the player.
        foreach(var item in GameManager.playerDatabase.GetMercenaries())
        {
            var player = item.Key;

            // 既に雇用済みの場合、Viewからは消す。
            var alreadyHired = GameManager.playerManager.players.Any(p => p.Id == player.Id);
            if (alreadyHired)
            {
                continue;
            }

            // 隠しキャラなど、Levelに達していない場合は表示しない
            if (player.AppearedLevel > GameManager.playerManager.Level)
            {
                continue;
            }

            GameObject newToggle = Instantiate(mercenaryTogglePrefab);
            newToggle.transform.SetParent(mercenalyListZone.transform, false);
            newToggle.GetComponent<Toggle>().group = mercenaryToggleGroup;
            newToggle.GetComponentInChildren<Text>().text = player.LocalizedName();

            var toggle = newToggle.GetComponent<MercenaryToggle>();
            toggle.Initialize(player, BaseCharacter.GetSprite(player, "Players"), this, item.Value);
        }
    }

    // 雇用できるキャラを選んだ時に、右側に表示されるキャラ情報
    public void DisplayMercenaryInfo(Player p, int spentMoney)
    {
        SoundManager.instance.TapButton();

        nameTxt.text = p.LocalizedName();
        mercenaryImage.sprite = BaseCharacter.GetSprite(p, "Players");

        // The ranks come from the database modifiers for this id, not from the player's current
        // stats.
        PlayerModifier pm = GameManager.playerDatabase.GetModifier(p.Id);
        hpTxt.text = ConvertStatusToRank(pm.hp);
        atkTxt.text = ConvertStatusToRank(pm.power);
        defTxt.text = ConvertStatusToRank(pm.defence);

        selectedMercenary = p;
        selectedSpentMoney = spentMoney;

        // Earlier skill icons are removed through the Temporary tag, and any other object with
        // that tag is destroyed too.
        var skillObjects = GameObject.FindGameObjectsWithTag("Temporary");
        foreach (var obj in skillObjects)
        {
            Destroy(obj);
        }

        // Displays Skill Icon
        GameObject newSkillIconToggle = Instantiate(skillIconPrefab);
        // The active skill icon is added first and switched on within the group. Passive skill
        // icons follow, all switched off.
        newSkillIconToggle.GetComponent<SkillIconToggle>().Initialize(p.activeSkill, this);
        newSkillIconToggle.transform.SetParent(skillIconParent.transform, false);
        newSkillIconToggle.GetComponent<Toggle>().group = skillIconParent.GetComponent<ToggleGroup>();
        newSkillIconToggle.GetComponent<Toggle>().isOn = true;

        foreach (var skill in p.passiveSkills)
        {
            GameObject skillToggle = Instantiate(skillIconPrefab);
            skillToggle.GetComponent<SkillIconToggle>().Initialize(skill, this);
            skillToggle.transform.SetParent(skillIconParent.transform, false);
            skillToggle.GetComponent<Toggle>().group = skillIconParent.GetComponent<ToggleGroup>();
        }
    }

    public void ClickHire()
    {
        SoundManager.instance.TapButton();
        var win = CommonCtrl.instance.ShowConfirm("キャラを雇用しますか？\n必要金額:" + Enhancer.WithComma(selectedSpentMoney));
        // Hire runs only when OK is pressed, and it reads the selection fields at that moment
        // rather than when the dialog opened.
        win.OKButton.onClick.AddListener(() =>
        {
            Hire();
        });
    }

    private void Hire()
    {
		// With no selection, a notification asks the user to choose a character, and nothing is
		// refreshed.
		if (selectedMercenary == null)
		{
			print ("Illegal status");
			CommonCtrl.instance.CreateNotification ("Please select character");
			return;
		}

        // The checks run in this order: already hired, then RequiredLevel above the player's
        // level, then SpentMoney. SpentMoney is reached only when the first two pass, and its
        // result decides whether the player is added.
        if (DuplicatedMercenary(selectedMercenary))
        {
            print("Duplicated");
        }
        else if (selectedMercenary.RequiredLevel > GameManager.playerManager.Level)
        {
            CommonCtrl.instance.CreateNotification("Not enough Level");
        }
        else if (GameManager.playerManager.SpentMoney(selectedSpentMoney))
        {
            CommonCtrl.instance.CreateNotification("Hired:" + selectedMercenary.LocalizedName());
            GameManager.playerManager.AddPlayer(selectedMercenary);
        }
        else
        {
            CommonCtrl.instance.CreateNotification("Not enough Money:" + selectedSpentMoney + ". Youhave:" + GameManager.playerManager.Money);
        }

        // Stats and the list are refreshed after every outcome except a missing selection. A newly
        // hired mercenary therefore drops out of the list.
        BattleCtrl.instance.InitStats();
        InitMercenary();
    }

    public void ShowSkillInfo(BaseSkill s)
    {
        skillIconDescription.text = s.ShowInfo();
    }

    public string ConvertStatusToRank(double modifier)
    {
        string result = string.Empty;
        string colorText = "<color=white>";

        // The thresholds are strict comparisons. For example, 1.15 gives red SS, exactly 1.0 gives
        // yellow A+, 0.55 gives white D, and 0.1 or below gives G-. The result is rich text such
        // as <color=red>SS</color>.
        if (1.2 < modifier)
        {
            result = "SSS";
            colorText = "<color=red>";
        }
        else if (1.1 < modifier)
        {
            result = "SS";
            colorText = "<color=red>";
        }
        else if (1.0 < modifier)
        {
            result = "S";
            colorText = "<color=red>";
        }
        else if (0.9 < modifier)
        {
            result = "A+";
            colorText = "<color=yellow>";
        }
        else if (0.8 < modifier)
        {
            result = "A";
            colorText = "<color=yellow>";
        }
        else if (0.7 < modifier)
        {
            result = "B";
            colorText = "<color=yellow>";
        }
        else if (0.6 < modifier)
        {
            result = "C";
            colorText = "<color=yellow>";
        }
        else if (0.5 < modifier)
        {
            result = "D";
        }
        else if (0.4 < modifier)
        {
            result = "E";
        }
        else if (0.3 < modifier)
        {
            result = "F";
        }
        else if (0.2 < modifier)
        {
            result = "G+";
        }
        else if (0.1 < modifier)
        {
            result = "G";
        }
        else
        {
            result = "G-";
        }

        return colorText + result + "</color>";
    }

    /// <summary>
    /// Uses the same id test that InitMercenary uses to hide players already hired.
    /// </summary>
    private bool DuplicatedMercenary(Player p)
    {
        return GameManager.playerManager.players.Any(player => player.Id == p.Id);
    }
}
