/*
 * Keeps counts of three power-up types in a dictionary loaded from CryptoPlayerPrefs in Start. All
 * three counts are written back through SavePowerUps after every award, use or addition.
 */
using UnityEngine;
using System.Collections.Generic;
using ZKWCryptoPlayerPrefs;

public class PowerUpsManager : MonoBehaviour {
    public static PowerUpsManager instance;

    private Dictionary<PowerUp, int> availablePowerUps;

    void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }

        // Keeps this object alive across scene loads, so the counts stay in memory.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    // Use this for initialization
    void Start() {
        // The dictionary is only created here, so the public methods fail if called before Start
        // has run.
        availablePowerUps = new Dictionary<PowerUp, int>();

        availablePowerUps.Add(PowerUp.Pontos, CryptoPlayerPrefs.GetInt("PowerUpPontos", 0));
        availablePowerUps.Add(PowerUp.Vida, CryptoPlayerPrefs.GetInt("PowerUpVida", 0));
        availablePowerUps.Add(PowerUp.Velocidade, CryptoPlayerPrefs.GetInt("PowerUpVelocidade", 0));
    }

    void SavePowerUps() {
        CryptoPlayerPrefs.SetInt("PowerUpPontos", availablePowerUps[PowerUp.Pontos]);
        CryptoPlayerPrefs.SetInt("PowerUpVida", availablePowerUps[PowerUp.Vida]);
        CryptoPlayerPrefs.SetInt("PowerUpVelocidade", availablePowerUps[PowerUp.Velocidade]);
        CryptoPlayerPrefs.Save();
    }

    public PowerUp PlayerWonPowerUp() {

        // The integer overload of Random.Range excludes its upper bound and returns 0, 1 or 2, so
        // each type has a one-in-three chance.
        int rand = Random.Range(0, 3);

        PowerUp powerUp = PowerUp.NULL;
        switch (rand) {
            case 0:
                powerUp = PowerUp.Vida;
                break;
            case 1:
                powerUp = PowerUp.Velocidade;
                break;
            default:
                powerUp = PowerUp.Pontos;
                break;
        }

        availablePowerUps[powerUp]++;

        SavePowerUps();
        return powerUp;
    }

    public int GetAvailablePowerUps(PowerUp powerUp) {
        // Only the three types added in Start are keys; any other value, such as PowerUp.NULL,
        // throws KeyNotFoundException.
        return availablePowerUps[powerUp];
    }

    public bool UsePowerUp(PowerUp powerUp) {
        // A count of 0 returns false and leaves the count unchanged, though the save below still
        // runs.
        if (availablePowerUps[powerUp] >= 1) {
            availablePowerUps[powerUp]--;

            SavePowerUps();
            return true;
        }

        SavePowerUps();
        return false;
    }

    public void AddPowerUps(PowerUp powerUp, int numPowerUps) {
        availablePowerUps[powerUp] += numPowerUps;
        SavePowerUps();
    }
}
