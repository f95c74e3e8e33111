/*
 * Switches the enhance panel between its states. Each public method sets whether the buy,
 * go-to-evolution and auto-eat buttons and both prompts are shown, so the most recent call decides
 * what appears.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class EnhanceBtnInfoObj :MonoBehaviour
{
    [Comment("強化鈕")]
    public SpendResourceButton BuyBtn;
    [Comment("前往進化鈕")]
    public Button GoToEvBtn;
    [Comment("自動吃肥料鈕")]
    public Button AutoEatBtn;
    [Comment("滿等提示")]
    public GameObject MaxPrompt;


    [Comment ("轉生上限提示")]
    public GameObject MaxBorn;

    public void OnInitial()
    {
        BuyBtn.gameObject.SetActive(true);
        // The initial state shows the buy button disabled with a cost of zero.
        BuyBtn.interactable = false;
        BuyBtn.SetCost(0);
        GoToEvBtn.gameObject.SetActive(false);
        AutoEatBtn.gameObject.SetActive(false);

        MaxBorn.gameObject.SetActive(false);
        MaxPrompt.SetActive(false);
    }

    public void OnMaxLevel(Common.Players.PlayerDB eater)
    {
        BuyBtn.gameObject.SetActive(false);
        GoToEvBtn.gameObject.SetActive(true);
        AutoEatBtn.gameObject.SetActive(false);

        // isMax means Born has reached the evolution rebirth limit for the eater's Star; when it
        // has, evolution is disabled and MaxBorn shows in place of MaxPrompt.
        var isMax = eater.Born >= Common.Settings.PBSettingsV3.Fixed.GetEvolutionMaxBornLv(eater.Star);
        GoToEvBtn.interactable = isMax == false;
        MaxBorn.gameObject.SetActive(isMax);
        MaxPrompt.SetActive(isMax == false);    
    }

    public void OnSelectFood(int cost)
    {
        BuyBtn.gameObject.SetActive(true);
        GoToEvBtn.gameObject.SetActive(false);
        BuyBtn.interactable = true;
        AutoEatBtn.gameObject.SetActive(false);
        MaxPrompt.SetActive(false);
        BuyBtn.SetCost(cost);

        MaxBorn.gameObject.SetActive(false);
    }

    public void OnNoSelectFood(bool canAutoEat = true)
    {
        // The buy and auto-eat buttons are never shown together; without auto-eat a disabled buy
        // button appears, and with it the buy button's interactable flag is left unchanged while
        // it is hidden.
        BuyBtn.gameObject.SetActive(!canAutoEat);
        if(canAutoEat == false)
           BuyBtn.interactable = false;
        GoToEvBtn.gameObject.SetActive(false);
        AutoEatBtn.gameObject.SetActive(canAutoEat);

        MaxBorn.gameObject.SetActive(false);
        MaxPrompt.SetActive(false);
    }
}
