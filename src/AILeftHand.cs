/*
 * Serializable left-hand snapping options; both inclusion flags default to true, while always
 * snapping defaults to false.
 */
using System;

[Serializable]
public class AILeftHand
{
    public bool alwaysSnapHandToWeapon;
    public bool includingJump;
    public bool includingIdle;

    public AILeftHand()
    {
        includingJump = true;
        includingIdle = true;
    }
}
