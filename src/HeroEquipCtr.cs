/*
 * Shows the weapon and armor saved in PlayerPrefs, stored from 1 (a missing key gives 1, which is
 * element 0), after hiding element 0.
 */
using UnityEngine;

public class HeroEquipCtr : MonoBehaviour
{
	public string weaponKey;

	public string armorKey;

	public GameObject[] weapons;

	public GameObject[] armors;

	private void Start()
	{
		weapons[0].SetActive(false);
		weapons[PlayerPrefs.GetInt(weaponKey, 1) - 1].SetActive(true);
		armors[0].SetActive(false);
		armors[PlayerPrefs.GetInt(armorKey, 1) - 1].SetActive(true);
	}
}
