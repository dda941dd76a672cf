/*
 * Fills the round summary once in Awake and starts DeadMenu's new-round sequence from a button; a
 * flag makes repeated presses start it only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class EndRoundMenu : MonoBehaviour
{
	[SerializeField]
	private Text roundMoney = null,
				 timeScore = null;

    private bool canStart;

    void Awake()
	{
        canStart = true;

		roundMoney.text = LanguageHelper.GetTranslation("earned") + ": " + GameManager.Instance.RoundMoneyAcquired.ToCash();

        // RoundTime is rounded to whole seconds, so 125.4 gives 125 and shows as 2:05.
        TimeSpan t = TimeSpan.FromSeconds(Convert.ToInt32(GameManager.Instance.RoundTime));

        timeScore.text = LanguageHelper.GetTranslation("lasted") + ": " + string.Format("{0}:{1:00}", (int)t.TotalMinutes, t.Seconds);
    }

    public void StartNewRound()
    {
        if(!canStart)
        {
            return;
        }

        canStart = false;
        StartCoroutine(DeadMenu.Instance.NewRound());

    }
}
