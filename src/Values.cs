/*
 * Singleton component holding shared colors and the factor that scales non-special item values.
 */
using UnityEngine;

/**
 * Class that defines common attrs
 */
public class Values : MonoBehaviour
{


    public static Values instance;

    public Color moneyColor;
    public Color specialMoneyColor;
    public Color starsColor;
    public float itemValueFactor;

    void Awake() {
        instance = this;
    }

}
