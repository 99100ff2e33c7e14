/*
 * Shared string constants: object names, the default Spine animation name, chapter and mission
 * keys, event keys "1" to "4", and the Player and Respawn tags.
 */
using UnityEngine;

public class GameStatic
{
     public const string disableObject = "DisableObject";
     public const string disableImpacter = "DisableImpacter";
     public const string CHAPTER = "CHAPTER";
     public const string MISSION = "MISSION";
     public const string DEFAULT_SPINE_ANIM = "animation";
     
     public const string event1 = "1";
     public const string event2 = "2";
     public const string event3 = "3";
     public const string event4 = "4";
     public const string PLAYER_TAG = "Player";
     public const string RESPAWN_TAG = "Respawn";
}
