/*
 * Counts the survived rounds up on screen each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoundsSurvived : MonoBehaviour {

    public Text roundsText;
    
    void OnEnable()
    {
        roundsText.text = PlayerStats.Rounds.ToString();
        StartCoroutine(AnimateText());
    }


    IEnumerator AnimateText()
    {
        roundsText.text = "0";
        int round = 0;

        // Counting starts after 0.7 s and steps every 0.05 s, so 10 rounds finish about 1.2 s
        // after enabling.
        yield return new WaitForSeconds(.7f);
        while (round < PlayerStats.Rounds)
        {
            round++;
            roundsText.text = round.ToString();
            yield return new WaitForSeconds(0.05f);
        }


    }


}
