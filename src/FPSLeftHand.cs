/// <summary>
/// Serializable holder of three boolean options, with no behavior of its own.
/// </summary>
[System.Serializable]
public class FPSLeftHand
{
	public bool alwaysSnapHandToWeapon;
	public bool includingJump;
	public bool includingIdle;
}
