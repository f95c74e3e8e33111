/*
 * Drives an energy readout made of four Text labels and a fill Image. Initial shows the player
 * value, the maximum and the total with nothing added. AddEnergy refreshes the same elements with
 * a pending addition, and Clear hides every element. Each Set method writes one element and
 * activates its GameObject, and each Clear method only deactivates it. Every method returns
 * quietly when its target is unassigned, so any subset of the fields can be wired.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class EnhanceEnergyBar : MonoBehaviour
{
    [Comment("初始量", CommentType.Info)] public Text UIInitialEnergy;

    [Comment("增加量", CommentType.Info)] public Text UIAddEnergy;

    [Comment("總增加量", CommentType.Info)]  public Text UITotalEnergy;

    [Comment("最多可以增加的量", CommentType.Info)]  public Text UIMaxAddEnergy;

    [Comment("能量條", CommentType.Info)] public Image UIEnergyBar;

    /// <summary>
    /// Shows the player value, the " / max" suffix and the base as the total in white, with the bar
    /// at base/max. The add label is not touched here.
    /// </summary>
    public void Initial(int playerValue, int baseValue, int maxValue)
    {
        SetInitialEnergy(playerValue, "{0}");
        SetMaxAddEnergy(maxValue, " / {0}");
        SetTotalEnergy(baseValue, 0, maxValue, "{0}");
        SetEnergyBar(baseValue, 0, maxValue);
    }

    public void Clear()
    {
        ClearInitialEnergy();
        ClearMaxAddEnergy();
        ClearAddEnergy();
        ClearTotalEnergy();
        ClearEnergyBar();
    }

    /// <summary>
    /// A zero addition hides the add label instead of showing "+0". Example: base 30, add 20, max
    /// 60 shows "+20", a highlighted total of "50" and a fill of 50/60, about 0.83.
    /// </summary>
    public void AddEnergy(int playerValue, int baseValue, int addValue, int maxValue)
    {
        SetInitialEnergy(playerValue, "{0}");

        if (addValue != 0)
        {
            SetAddEnergy(addValue, maxValue, "+{0}");
        }
        else
        {
            ClearAddEnergy();
        }
        SetMaxAddEnergy(maxValue, " / {0}");
        SetTotalEnergy(baseValue, addValue, maxValue, "{0}");
        SetEnergyBar(baseValue, addValue, maxValue);
    }
    // ---實作---
    public void SetInitialEnergy(int num, string format = "{0}")
    {
        if (UIInitialEnergy == null)
        {
            return;
        }
        // The number is converted to a string first, so the format only places it, as in " / {0}"
        // producing " / 60".
        UIInitialEnergy.text = string.Format(format, num.ToString());
        UIInitialEnergy.gameObject.SetActive(true);
    }

    public void ClearInitialEnergy()
    {
        if (UIInitialEnergy == null)
        {
            return;
        }
        UIInitialEnergy.gameObject.SetActive(false);
    }

    public void SetMaxAddEnergy(int num, string format = "{0}")
    {
        if (UIMaxAddEnergy == null)
        {
            return;
        }
        UIMaxAddEnergy.text = string.Format(format, num.ToString());
        UIMaxAddEnergy.gameObject.SetActive(true);
    }

    public void ClearMaxAddEnergy()
    {
        if (UIMaxAddEnergy == null)
        {
            return;
        }
        UIMaxAddEnergy.gameObject.SetActive(false);
    }

    public void SetAddEnergy(int num, int maxValue, string format = "{0}")
    {
        if (UIAddEnergy == null)
        {
            return;
        }
        // The shown addition is capped at maxValue itself, not at the room left above the base:
        // num 80 with max 60 shows "+60".
        int addNum = num < maxValue ? num : maxValue;
        UIAddEnergy.text = string.Format(format, addNum.ToString());
        UIAddEnergy.gameObject.SetActive(true);
    }

    public void ClearAddEnergy()
    {
        if (UIAddEnergy == null)
        {
            return;
        }
        UIAddEnergy.gameObject.SetActive(false);
    }

    public void SetTotalEnergy(int baseVaue, int addValue, int maxValue, string format = "{0}")
    {
        if (UITotalEnergy == null)
        {
            return;
        }
        // The total is highlighted only while an addition is pending; otherwise it goes back to
        // white.
        if (addValue != 0)
        {
            UITotalEnergy.color = ColorEx.GetColorFromRGB(0, 255, 160);
        }
        else
        {
            UITotalEnergy.color = Color.white;
        }
        // Total is min(base + add, max): base 30, add 50, max 60 shows "60".
        int num = baseVaue + addValue < maxValue ? baseVaue + addValue : maxValue;
        UITotalEnergy.text = string.Format(format, num.ToString());
        UITotalEnergy.gameObject.SetActive(true);
    }

    public void ClearTotalEnergy()
    {
        if (UITotalEnergy == null)
        {
            return;
        }
        UITotalEnergy.gameObject.SetActive(false);
    }

    public void SetEnergyBar(int baseValue, int addValue, int maxValue)
    {
        if (UIEnergyBar == null)
        {
            return;
        }
        // Both operands are cast to float so the ratio isn't truncated by integer division. For
        // example, 45/60 gives 0.75 rather than 0.
        UIEnergyBar.fillAmount = (float)(baseValue + addValue) / (float)maxValue;
        UIEnergyBar.gameObject.SetActive(true);
    }

    public void ClearEnergyBar()
    {
        if (UIEnergyBar == null)
        {
            return;
        }
        UIEnergyBar.gameObject.SetActive(false);
    }

}
