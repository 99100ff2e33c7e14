/*
 * MonoBehaviour with empty Start and Update callbacks, holding no state or logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnUpgradeWeapon : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
