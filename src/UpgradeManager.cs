/*
 * Holds upgrade settings, a coin bonus and a time multiplier, on a scene object reached through
 * the static Instance.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public enum TYPE { More_Coins, Less_Time, INVALID }

    static UpgradeManager   m_Instance = null;
    public  int             m_Coins_Added = 1;           // Nb de Coins que rajoute l'amelioration
    public  float           m_Time_Multiplicator = 0.75f; // Time multiplicator

    public static UpgradeManager Instance { get { return m_Instance; } }

    //--------------------------------------------------------------------------------//
    void Awake()
    {
        // The most recently woken object becomes Instance; OnDestroy sets it back to null.
        m_Instance = this;
    }

    //--------------------------------------------------------------------------------//
    void OnDestroy()
    {
        m_Instance = null;
    }
}
