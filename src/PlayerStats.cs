/*
 * Static money, lives and round count shared with other classes, reset from the inspector values
 * when this component starts.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{

    public static int Money;
    public static int Lives;
    public static int Rounds;

    public int startMoney = 400;
    public int startLives = 1;

    void Start()
    {
        Money = startMoney;
        Lives = startLives;

        Rounds = 0;
    }

}
