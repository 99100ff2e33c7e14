/*
 * A MonoBehaviour whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class HeroProjectile : MonoBehaviour
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
