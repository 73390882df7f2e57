/*
 * One shared static flag, set by tests around a menu load.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static bool haveSinglePlayerLevel;
}
